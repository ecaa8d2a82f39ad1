// Stand-in of the host settings tool's side of the conversion API: source and target settings
// held in memory, path to value; a structure's field is the key path + "." + name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obtanix.SettingsConversion
{
    public class SettingsAccess : ISettingsAccess2
    {
        public Dictionary<string, object> Source = new Dictionary<string, object>();
        public Dictionary<string, object> Target = new Dictionary<string, object>();
        public string Notes;

        public void SetTargetNotes(string notes)
        {
            Notes = notes;
        }

        public IBasicSetting1 SourceBasicSetting(string path)
        {
            return new BasicSetting(Source, path);
        }

        public IStructureSetting1 SourceStructureSetting(string path)
        {
            return new StructureSetting(Source, path);
        }

        public IStructureSetting1 TargetStructureSetting(string path)
        {
            if (!Target.Keys.Any(key => key.StartsWith(path + ".")))
            {
                throw new KeyNotFoundException("no target structure <" + path + ">");
            }
            return new StructureSetting(Target, path);
        }

        public void AddTargetBasicSetting(string path, IConvertible value)
        {
            Target[path] = value;
        }

        public void AddTargetStructureSetting(string path, Dictionary<string, IConvertible> fields)
        {
            foreach (var field in fields)
            {
                Target[path + "." + field.Key] = field.Value;
            }
        }

        class BasicSetting : IBasicSetting1
        {
            readonly Dictionary<string, object> settings;
            readonly string path;

            public BasicSetting(Dictionary<string, object> settings_, string path_)
            {
                settings = settings_;
                path = path_;
            }

            // An unknown path throws KeyNotFoundException, as the dictionary does.
            public object Value
            {
                get { return settings[path]; }
                set { settings[path] = value; }
            }
        }

        class StructureSetting : IStructureSetting1
        {
            readonly Dictionary<string, object> settings;
            readonly string path;

            public StructureSetting(Dictionary<string, object> settings_, string path_)
            {
                settings = settings_;
                path = path_;
            }

            public IBasicSetting1 Field(string name)
            {
                return new BasicSetting(settings, path + "." + name);
            }
        }
    }
}
