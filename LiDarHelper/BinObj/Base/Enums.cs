namespace LiDarHelper.BinObj.Base
{
    /// <summary>
    /// Function of an IO pin (<see cref="SafePinInput.Function"/>). The combos of the pages show
    /// the names, so every code has one. GS: outputs 0x4000-0x4005, EDM/RESET 0x8010-0x8013,
    /// inputs 0xC000-0xC00B, muting 0xC030-0xC033. A muting set's two names share their first five
    /// characters (MUTE1/MUTE1B on pins 13/14, MUTE2/MUTE2B on pins 15/16). VB uses INPUT1-3,
    /// INHIBIT and OUTPUT1-4.
    /// <para>Io2 and Io3 are the functions of Ios slots 2 and 3, the two OSSD outputs Out1 and
    /// Out3. They are declared right after the names they repeat, so ToString gives OUTPUT1 and
    /// OUTPUT3.</para>
    /// </summary>
    public enum PinIo : ushort
    {
        None = 0,
        OUTPUT1 = 0x4000,
        Io2 = OUTPUT1,
        OUTPUT2 = 0x4001,
        OUTPUT3 = 0x4002,
        Io3 = OUTPUT3,
        OUTPUT4 = 0x4003,
        OUTPUT5 = 0x4004,
        OUTPUT6 = 0x4005,
        EDM1 = 0x8010,
        EDM2 = 0x8011,
        RESET1 = 0x8012,
        RESET2 = 0x8013,
        INPUT1 = 0xC000,
        INPUT2 = 0xC001,
        INPUT3 = 0xC002,
        INPUT4 = 0xC003,
        INPUT5 = 0xC004,
        INPUT6 = 0xC005,
        INPUT7 = 0xC006,
        INPUT8 = 0xC007,
        INPUT9 = 0xC008,
        INPUT10 = 0xC009,
        INPUT11 = 0xC00A,
        INPUT12 = 0xC00B,
        INHIBIT = 0xC020,
        MUTE1 = 0xC030,
        MUTE1B = 0xC031,
        MUTE2 = 0xC032,
        MUTE2B = 0xC033
    }

    /// <summary>
    /// Flags of byte 0 of an output's <see cref="SafePinInput.Cfg32"/> (and on/off of muting).
    /// Bit 0 start lock off, bit 1 start lock (reset pin) on, bit 2 EDM off, bit 3 EDM on; bits 4-7
    /// the restart mode: 0x90 automatic, 0x60 delayed automatic (delay in TimeCfg), 0xC0 interlock
    /// with the RESET pin. The confirm page names the modes RestartReset, RestartClear and
    /// StartReset; these are declared first, so ToString gives them.
    /// </summary>
    public enum Option : byte
    {
        Disable = 0x01,
        Enable = 0x02,
        EdmDisable = 0x04,
        EdmEnable = 0x08,
        RestartClear = 0x60,
        AntCompat = RestartClear,
        RestartReset = 0x90,
        AutoReset = RestartReset,
        StartReset = 0xC0,
        CInterlock = StartReset
    }

    /// <summary>
    /// Output an area switches. GS: Output1 (OSSD1, A1 on the confirm page), Output2 (OSSD2, A2),
    /// Warning. VB: OffSwitch (OUTPUT 1), PreWarning (OUTPUT 2), Collaborative.
    /// </summary>
    public enum SafeIdOutput : byte
    {
        None = 0,
        Output1 = 1,
        A1 = Output1,
        Output2 = 2,
        A2 = Output2,
        Warning = 3,
        OffSwitch = 4,
        PreWarning = 5,
        Collaborative = 6
    }

    /// <summary>Safety inputs 1-12 (connector pins 9-20), used as a muting pair.</summary>
    public enum SafeInput : byte
    {
        SafetyInput1 = 1,
        SafetyInput2,
        SafetyInput3,
        SafetyInput4,
        SafetyInput5,
        SafetyInput6,
        SafetyInput7,
        SafetyInput8,
        SafetyInput9,
        SafetyInput10,
        SafetyInput11,
        SafetyInput12
    }
}
