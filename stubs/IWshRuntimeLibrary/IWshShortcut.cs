/*
 * Stand-in for the Windows Script Host shortcut object. It keeps a shortcut's properties in a plain
 * "Name=value" text file at FullName instead of the Windows .lnk format: Save writes them, and
 * creating one for an existing file reads them back.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace IWshRuntimeLibrary
{
    public class IWshShortcut
    {
        public IWshShortcut(string fullName)
        {
            FullName = fullName;
            TargetPath = "";
            if (!File.Exists(fullName)) return;
            var values = new Dictionary<string, string>();
            foreach (var line in File.ReadAllLines(fullName))
            {
                int i = line.IndexOf('=');
                if (i > 0) values[line.Substring(0, i)] = line.Substring(i + 1);
            }
            string value;
            if (values.TryGetValue("TargetPath", out value)) TargetPath = value;
            if (values.TryGetValue("Arguments", out value)) Arguments = value;
            if (values.TryGetValue("Description", out value)) Description = value;
            if (values.TryGetValue("WorkingDirectory", out value)) WorkingDirectory = value;
            if (values.TryGetValue("IconLocation", out value)) IconLocation = value;
            int style;
            if (values.TryGetValue("WindowStyle", out value) && int.TryParse(value, out style)) WindowStyle = style;
        }

        public string FullName { get; private set; }

        public string TargetPath { get; set; }

        public string Arguments { get; set; }

        public string Description { get; set; }

        public string WorkingDirectory { get; set; }

        public string IconLocation { get; set; }

        public int WindowStyle { get; set; }

        public void Save()
        {
            File.WriteAllLines(FullName, new[]
            {
                "TargetPath=" + TargetPath,
                "Arguments=" + Arguments,
                "Description=" + Description,
                "WorkingDirectory=" + WorkingDirectory,
                "IconLocation=" + IconLocation,
                "WindowStyle=" + WindowStyle
            });
        }
    }
}
