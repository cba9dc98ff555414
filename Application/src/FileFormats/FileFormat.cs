/*
 * Base for file types. Each subclass names its type and extension, may handle open and save
 * requests, and may supply an image and a display name through ToString. The static helpers look
 * up a format in a list by type, extension or path, and build a dialog filter string. The public
 * Open and Save methods drop null or empty input before calling the virtual handlers, which do
 * nothing by default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;

namespace Application.FileFormats
{
    abstract class FileFormat
    {
        public abstract FileFormatType GetFormatType();
        public abstract string GetFormatExtension();

        /// <summary>
        /// Returns the first format with the given type, or null when there is none or the list is
        /// null.
        /// </summary>
        public static FileFormat Find(IEnumerable<FileFormat> formats, FileFormatType type )
        {
            if ( formats == null) { return null; }
            foreach (FileFormat format in formats)
            {
                if (format.GetFormatType() == type)
                {
                    return format;
                }
            }
            return null;
        }
        public static FileFormat FindFromExtension(IEnumerable<FileFormat> formats, string ext)
        {
            if (formats == null) { return null; }
            if (ext == null) { return null; }
            foreach (FileFormat format in formats)
            {
                // The comparison is exact and case-sensitive, and the extension carries no leading
                // dot.
                if (format.GetFormatExtension() == ext)
                {
                    return format;
                }
            }
            return null;
        }
        public static FileFormat FindFromPath(IEnumerable<FileFormat> formats, string path)
        {
            if (formats == null) { return null; }
            if (path == null) { return null; }
            if (path.Length == 0) { return null; }
            // GetExtension keeps the dot, for example ".rb" for "run.rb", so Substring(1) leaves
            // "rb"; a file named "run.RB" finds nothing.
            string ext = System.IO.Path.GetExtension(path);
            if (ext == null) { return null; }
            if (ext.Length == 0) { return null; }
            ext = ext.Substring(1);
            return FindFromExtension(formats, ext );
        }

        public static string GetFileDialogFilter(IEnumerable<FileFormat> formats)
        {
            var filter = new StringBuilder();
            // Entries are joined by '|', for example name(*.rb)|*.rb|name(*.csv)|*.csv, as dialog
            // filters expect.
            foreach (var it in formats.Select((format, index) => new { format, index }))
            {
                if (it.index > 0) { filter.Append('|'); }
                filter.Append(it.format.GetFileDialogFilter());
            }
            return filter.ToString();
        }
        public virtual string GetFileDialogFilter()
        {
            return string.Format("{0:G}(*.{1:G})|*.{1:G}", ToString() , GetFormatExtension() );
        }
        public virtual Image GetFormatImage()
        {
            return null;
        }

        public void Open(string path)
        {
            if (path == null) { return ; }
            if (path.Length == 0) { return ; }
            OnOpenRequest(new string[] { path });
        }
        public void Open(IEnumerable<string> paths)
        {
            if (paths == null) { return; }
            // Count enumerates the whole sequence once before the handler enumerates it again.
            if (paths.Count() == 0) { return; }
            OnOpenRequest(paths);
        }
        protected virtual void OnOpenRequest(IEnumerable<string> paths)
        {
        }
        public void Save(string path)
        {
            if (path == null) { return; }
            if (path.Length == 0) { return; }
            OnSaveRequest(path);
        }
        protected virtual void OnSaveRequest(string path)
        {
        }
    }
}
