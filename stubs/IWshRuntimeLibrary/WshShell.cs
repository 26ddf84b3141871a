// Stand-in for the Windows Script Host object library (COM, IWshRuntimeLibrary) that Sevice uses to put a desktop
// shortcut: only WshShell.CreateShortcut and the IWshShortcut members the tray tool sets. Save() writes the
// shortcut as a Shell Link (.lnk) file: header, link info with the target's local path, the description and
// the working folder.
using System.IO;
using System.Text;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string TargetPath { get; set; }
        string WorkingDirectory { get; set; }
        int WindowStyle { get; set; }
        string Description { get; set; }
        void Save();
    }

    public class WshShell
    {
        public object CreateShortcut(string PathLink)
        {
            return new WshShortcut(PathLink);
        }
    }

    internal class WshShortcut : IWshShortcut
    {
        private readonly string fullName;
        public string TargetPath { get; set; }
        public string WorkingDirectory { get; set; }
        public int WindowStyle { get; set; }
        public string Description { get; set; }

        public WshShortcut(string fullName)
        {
            this.fullName = fullName;
            WindowStyle = 1;
        }

        public void Save()
        {
            byte[] basePath = Encoding.Default.GetBytes((TargetPath ?? "") + "\0");
            using (BinaryWriter w = new BinaryWriter(File.Create(fullName)))
            {
                uint flags = 0x2 | 0x80; // HasLinkInfo, IsUnicode
                if (!string.IsNullOrEmpty(Description)) flags |= 0x4; // HasName
                if (!string.IsNullOrEmpty(WorkingDirectory)) flags |= 0x10; // HasWorkingDir
                w.Write(0x4C);
                w.Write(new byte[] { 0x01, 0x14, 0x02, 0, 0, 0, 0, 0, 0xC0, 0, 0, 0, 0, 0, 0, 0x46 });
                w.Write(flags);
                w.Write(new byte[4 + 24 + 4 + 4]); // attributes, three times, size, icon index
                w.Write(WindowStyle);
                w.Write(new byte[2 + 2 + 4 + 4]); // hot key, reserved

                // link info: volume id (fixed drive, no label) then the local base path
                const int headerSize = 0x1C, volumeIdSize = 0x11;
                int basePathOffset = headerSize + volumeIdSize;
                w.Write(basePathOffset + basePath.Length + 1);
                w.Write(headerSize);
                w.Write(1); // VolumeIDAndLocalBasePath
                w.Write(headerSize);
                w.Write(basePathOffset);
                w.Write(0);
                w.Write(basePathOffset + basePath.Length);
                w.Write(volumeIdSize);
                w.Write(3);
                w.Write(0);
                w.Write(0x10);
                w.Write((byte)0);
                w.Write(basePath);
                w.Write((byte)0);

                WriteString(w, Description);
                WriteString(w, WorkingDirectory);
                w.Write(0); // terminal block
            }
        }

        private static void WriteString(BinaryWriter w, string value)
        {
            if (string.IsNullOrEmpty(value)) return;
            w.Write((ushort)value.Length);
            w.Write(Encoding.Unicode.GetBytes(value));
        }
    }
}
