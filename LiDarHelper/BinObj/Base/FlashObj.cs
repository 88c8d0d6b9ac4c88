using System;
using System.IO;
using LiDarHelper.BinObj.Gs;
using LiDarHelper.BinObj.Vb;
using LiDarHelper.BinObj.Vf;

namespace LiDarHelper.BinObj.Base
{
    /// <summary>
    /// A safety-zone bank image: the bytes sent to and read from a scanner (SafeAreaBank.bin) and
    /// stored as a project file (*.bin).
    /// <para>Image format (little-endian):</para>
    /// <list type="bullet">
    /// <item>offset 0, uint16: kind of image (1 GS, 2 VB, 3 VF, 4 VFD);</item>
    /// <item>offset 2, int32: model id (769 GS, 321 VB, 289 VF, 577 VFD);</item>
    /// <item>offset 6, int32: length of the whole image in bytes, checksum included;</item>
    /// <item>offset 10: the body, written by <see cref="Write"/> of each kind: its own fields, then the
    /// bank count (uint16) and each bank (<see cref="BankObj"/>); strings are fixed-length UTF-8 text
    /// padded with NULs;</item>
    /// <item>last 4 bytes, uint32: CRC-32 (IEEE) of every byte before it.</item>
    /// </list>
    /// </summary>
    public abstract class FlashObj
    {
        private const int HeaderSize = 10;

        /// <summary>Model id of the scanner the image belongs to.</summary>
        public virtual int ModelId { get; set; }

        public BankObj[] Banks { get; protected set; }

        /// <summary>Kind number written at offset 0.</summary>
        protected abstract ushort Kind { get; }

        /// <summary>A new bank of this image's kind, holding its default areas.</summary>
        protected abstract BankObj NewBank();

        /// <summary>A fresh complete image of the same kind.</summary>
        public FlashObj CreateNewFlash()
        {
            return (FlashObj)Activator.CreateInstance(GetType());
        }

        /// <summary>
        /// Opens an image of any kind: the kind at offset 0 picks the class. Null when the kind is
        /// unknown or the image does not pass <see cref="Load"/>.
        /// </summary>
        public static FlashObj CreateByBin(byte[] data)
        {
            if (data == null || data.Length < HeaderSize + 4) return null;
            FlashObj flash = BitConverter.ToUInt16(data, 0) switch
            {
                1 => new GsFlash(),
                2 => new VbFlash(),
                3 => new VfFlash(),
                4 => new VfdFlash(),
                _ => null
            };
            return flash != null && flash.Load(data) ? flash : null;
        }

        /// <summary>
        /// Replaces the content with the image in data. False, when the length, the kind or the
        /// checksum do not match or the body does not read to its end.
        /// </summary>
        public bool Load(byte[] data)
        {
            if (data == null || data.Length < HeaderSize + 4) return false;
            if (BitConverter.ToUInt16(data, 0) != Kind || BitConverter.ToInt32(data, 6) != data.Length) return false;
            if (Crc32(data, data.Length - 4) != BitConverter.ToUInt32(data, data.Length - 4)) return false;
            try
            {
                using var reader = new BinaryReader(new MemoryStream(data, HeaderSize, data.Length - HeaderSize - 4));
                ModelId = BitConverter.ToInt32(data, 2);
                Read(reader);
                return reader.BaseStream.Position == reader.BaseStream.Length;
            }
            catch (Exception)
            {
                // A body that ends early or holds impossible counts.
                return false;
            }
        }

        public byte[] GetBytes()
        {
            using var stream = new MemoryStream();
            using (var writer = new BinaryWriter(stream))
            {
                writer.Write(Kind);
                writer.Write(ModelId);
                writer.Write(0);
                Write(writer);
            }
            var data = stream.ToArray();
            Array.Resize(ref data, data.Length + 4);
            BitConverter.GetBytes(data.Length).CopyTo(data, 6);
            BitConverter.GetBytes(Crc32(data, data.Length - 4)).CopyTo(data, data.Length - 4);
            return data;
        }

        /// <summary>Writes the body; the base writes the banks.</summary>
        protected virtual void Write(BinaryWriter writer)
        {
            writer.Write((ushort)Banks.Length);
            foreach (var bank in Banks) bank.Write(writer);
        }

        protected virtual void Read(BinaryReader reader)
        {
            var banks = new BankObj[reader.ReadUInt16()];
            for (var i = 0; i < banks.Length; i++)
            {
                banks[i] = NewBank();
                banks[i].Read(reader);
            }
            Banks = banks;
        }

        /// <summary>Count banks of the default kind, numbered from 0.</summary>
        protected BankObj[] NewBanks(int count)
        {
            var banks = new BankObj[count];
            for (var i = 0; i < count; i++)
            {
                banks[i] = NewBank();
                banks[i].BankId = (ushort)i;
            }
            return banks;
        }

        private static uint Crc32(byte[] data, int count)
        {
            var crc = 0xFFFFFFFFu;
            for (var i = 0; i < count; i++)
            {
                crc ^= data[i];
                for (var k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
            }
            return ~crc;
        }
    }

    /// <summary>Fixed-length text fields of the image.</summary>
    internal static class ImageText
    {
        /// <summary>Writes text as UTF-8 in exactly length bytes, cut at a whole character and padded with NULs.</summary>
        public static void WriteText(this BinaryWriter writer, string text, int length)
        {
            var chars = (text ?? "").ToCharArray();
            var count = chars.Length;
            while (System.Text.Encoding.UTF8.GetByteCount(chars, 0, count) > length) count--;
            var bytes = new byte[length];
            System.Text.Encoding.UTF8.GetBytes(chars, 0, count, bytes, 0);
            writer.Write(bytes);
        }

        public static string ReadText(this BinaryReader reader, int length)
        {
            return System.Text.Encoding.UTF8.GetString(reader.ReadBytes(length)).TrimEnd('\0');
        }
    }
}
