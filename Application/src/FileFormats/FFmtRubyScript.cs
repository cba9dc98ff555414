/*
 * Describes Ruby script files with the rb extension and opens one by running it through the script
 * controller with the Ruby engine.
 */
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using SDK.General;
using Application.Controllers;
using ScriptEngineType = Application.ScriptEngines.ScriptEngineType;

namespace Application.FileFormats
{
    sealed class FFmtRubyScript : FileFormat
    {
        public override string ToString()
        {
            return Singleton<ContLocale>.Instance.Language.FFmt_Script_Ruby;
        }

        public override FileFormatType GetFormatType()
        {
            return FileFormatType.Script_Ruby;
        }

        public override string GetFormatExtension()
        {
            return "rb";
        }

        public override Image GetFormatImage()
        {
            return ResourceData.ImageData.Ruby();
        }

        protected override void OnOpenRequest(IEnumerable<string> paths)
        {
            // Only the first path is run. FileFormat.Open lets no empty list reach here, so First
            // does not throw on that route.
            Singleton<ContScript>.Instance.Execute(paths.First(), ScriptEngineType.Ruby);
        }
    }
}
