// Stand-in of the host settings tool's message list: what the plug-in reports to the user.
using System.Collections.Generic;

namespace Obtanix.SettingsConversion
{
    public class UserMessages : IUserMessages
    {
        public List<string> Errors = new List<string>();
        public List<string> Warnings = new List<string>();
        public List<string> Informations = new List<string>();

        public void AddError(string text)
        {
            Errors.Add(text);
        }

        public void AddWarning(string text)
        {
            Warnings.Add(text);
        }

        public void AddInformation(string text)
        {
            Informations.Add(text);
        }
    }
}
