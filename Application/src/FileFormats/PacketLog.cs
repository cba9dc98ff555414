/*
 * Defines three packet log file types: binary with the bin extension, CSV with csv, and plog. Each
 * passes open and save to the packet controller with the matching log format. Open hands over all
 * selected paths at once, and save passes one path. Only the plog type supplies an image, the
 * application icon from the setup profile; the other two return null from the base class.
 */
using System.Collections.Generic;
using SDK.General;
using Application.Controllers;
using Application.PacketLogFormats;

namespace Application.FileFormats
{
    sealed class FFmtPLogBinary : FileFormat
    {
        public override string ToString()
        {
            return Singleton<ContLocale>.Instance.Language.FFmt_PLog_Binary;
        }

        public override FileFormatType GetFormatType()
        {
            return FileFormatType.PLog_Binary;
        }

        public override string GetFormatExtension()
        {
            return "bin";
        }

        /// <summary>
        /// All paths are passed in one OpenLog call.
        /// </summary>
        protected override void OnOpenRequest(IEnumerable<string> paths)
        {
            Singleton<ContPacket>.Instance.OpenLog(paths, PacketLogFormatType.Binary);
        }

        protected override void OnSaveRequest(string path)
        {
            Singleton<ContPacket>.Instance.SaveLog(path, PacketLogFormatType.Binary);
        }
    }
    /// <summary>
    /// Same pattern as the binary type, with the comma-separated log format and the csv extension.
    /// </summary>
    sealed class FFmtPLogCsv : FileFormat
    {
        public override string ToString()
        {
            return Singleton<ContLocale>.Instance.Language.FFmt_PLog_Csv;
        }

        public override FileFormatType GetFormatType()
        {
            return FileFormatType.PLog_Csv;
        }

        public override string GetFormatExtension()
        {
            return "csv";
        }

        protected override void OnOpenRequest(IEnumerable<string> paths)
        {
            Singleton<ContPacket>.Instance.OpenLog(paths, PacketLogFormatType.Csv);
        }

        protected override void OnSaveRequest(string path)
        {
            Singleton<ContPacket>.Instance.SaveLog(path, PacketLogFormatType.Csv);
        }
    }
    /// <summary>
    /// The log format that uses the plog extension; its paths and save target pass straight to the
    /// packet controller.
    /// </summary>
    sealed class FFmtPLogOriginal : FileFormat
    {
        public override string ToString()
        {
            return Singleton<ContLocale>.Instance.Language.FFmt_PLog_Original;
        }

        public override FileFormatType GetFormatType()
        {
            return FileFormatType.PLog_Original;
        }

        public override string GetFormatExtension()
        {
            return "plog";
        }

        /// <summary>
        /// Overrides the base null image so this type shows the application icon.
        /// </summary>
        public override System.Drawing.Image GetFormatImage()
        {
            return Setup.SetupProfile.AppIcon64;
        }

        protected override void OnOpenRequest(IEnumerable<string> paths)
        {
            Singleton<ContPacket>.Instance.OpenLog(paths, PacketLogFormatType.Original);
        }

        protected override void OnSaveRequest(string path)
        {
            Singleton<ContPacket>.Instance.SaveLog(path, PacketLogFormatType.Original);
        }
    }
}
