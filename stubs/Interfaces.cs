// Stand-in of the host settings tool's conversion API: only the members that the plug-in calls.
using System;
using System.Collections.Generic;

namespace Obtanix.SettingsConversion
{
    public interface ISettingsConversionLibrary2
    {
        bool CanConvertFrom(string sidSpecification);
        string Specification { get; }
        void Convert(string sidSpecification, ISettingsAccess2 settingsAccess, IUserMessages userMessages);
    }

    public interface ISettingsAccess2
    {
        void SetTargetNotes(string notes);
        IBasicSetting1 SourceBasicSetting(string path);
        IStructureSetting1 SourceStructureSetting(string path);
        IStructureSetting1 TargetStructureSetting(string path);
        void AddTargetBasicSetting(string path, IConvertible value);
        void AddTargetStructureSetting(string path, Dictionary<string, IConvertible> fields);
    }

    public interface IStructureSetting1
    {
        IBasicSetting1 Field(string name);
    }

    public interface IBasicSetting1
    {
        object Value { get; set; }
    }

    public interface IUserMessages
    {
        void AddError(string text);
        void AddWarning(string text);
        void AddInformation(string text);
    }
}
