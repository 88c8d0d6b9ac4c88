namespace LiDarHelper.BinObj.Base
{
    /// <summary>
    /// One IO slot of a GS/VB image. Image layout: Function (uint16), TimeCfg (uint16), Cfg32
    /// (uint32).
    /// </summary>
    public class SafePinInput
    {
        public PinIo Function { get; set; }

        /// <summary>Delay of the delayed automatic reset (outputs).</summary>
        public ushort TimeCfg { get; set; }

        /// <summary>
        /// Outputs: byte 0 <see cref="Option"/> flags, byte 1 minimum off time in steps of 30.
        /// VB inputs: byte 2 bit 16 mode, bit 17 push-pull, bit 18 test pulse.
        /// </summary>
        public uint Cfg32 { get; set; }
    }
}
