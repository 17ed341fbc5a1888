/*
 * Keeps one plugin setting string in memory and mirrors it to a text file, because every
 * assignment to PluginSetting immediately calls SaveConfig on the stored path. SetSavePath or
 * TryLoad must set that path first; until then saves return false and nothing reaches disk.
 */
using System;
using System.IO;
using System.Text;
using PrefabComponent.Plugin.Interface;

namespace UIPrefabApp.Widget
{
    class PrefabPluginSetting : IPluginSetting
    {
        private string _pluginSetting = string.Empty;
        public string PluginSetting
        {
            get => _pluginSetting; 
            set
            {
                _pluginSetting = value;
                // SaveConfig's result is discarded, so a failed write leaves the new value only in
                // memory.
                SaveConfig();
            }
        }

        public void SetSavePath(string savePath)
        {
            this.Path = savePath;
        }

        private string Path = string.Empty;
        public bool TryLoad(string path)
        {
            // The path is stored before it is checked, so a missing file still becomes the target
            // of later saves.
            this.Path = path;
            if (string.IsNullOrEmpty(path) || !File.Exists(path)) return false;
            try
            {
                using (FileStream FileSteam = new FileStream(path, FileMode.Open))
                using (StreamReader SReader = new StreamReader(FileSteam, Encoding.Default))
                {
                    // The setter writes the text back to the same path, and TryLoad returns true
                    // whatever that save returns.
                    PluginSetting = SReader.ReadToEnd();
                    return true;
                }
            }
            catch (Exception)
            {

                return false;
            }
     
        }
        public bool SaveConfig()
        {
            if (!string.IsNullOrEmpty(Path))
            {
                try
                {
                    // For a bare name such as "cfg.txt" this is empty, so no folder is created.
                    string folder = System.IO.Path.GetDirectoryName(Path);

                    if (!string.IsNullOrEmpty(folder) && !Directory.Exists(folder))
                    {
                        Directory.CreateDirectory(folder);
                    }

                    File.WriteAllText(Path, PluginSetting);

                    return true;
                }
                catch (Exception)
                {
                    return false;
                }

            }

            return false;
        }

    }
}
