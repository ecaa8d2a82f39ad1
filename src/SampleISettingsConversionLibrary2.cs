using System;
using System.Collections.Generic;
using System.Linq;
using Obtanix.SettingsConversion;

using System.Windows.Forms;





namespace SettingsConverter
{
    // this class is created at plugin load time
    // methods is only called if the extension state is installed and at least one <sid> is found like
    // <sid specification="new_std_customer.json.7-8">hkl</sid>
    // where "new_std_customer.json.7-8" is the supported Specification (SettingParser definition file name sans extention)
    // "hlk" is the file pointed to by the sid tag in the service file, files are in /usr/local/obtanix/config/conf_mapped
    public class SampleISettingsConversionLibrary2 : ISettingsConversionLibrary2
    {


        RuleSets AllRuleSets;

        string requestedSourcespecification;
        string targetspecification;

        /// <summary>
        /// Each construction recreates conversionlog.txt beside the assembly and resets both index
        /// maps, so earlier mappings are lost.
        /// </summary>
        public SampleISettingsConversionLibrary2()
        {
            // make the logger, recreate all files each time
            LogWriter.messageDEBUG("Start conversion");
            // Both debug flags are off here, so logDEBUG and messageDEBUG write nothing; only
            // log() reaches the file.
            LogWriter.init(Helpers.AssemblyDirectory + "\\conversionlog.txt", false, false);
            LogWriter.log("---Conversion log----");
            LogWriter.log(DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString());


            LM_mapper.init();   // initialize to 0..9999
            AM_mapper.init();   // initialize to 0..9999


            LogWriter.logDEBUG("prep rulesets from <" + Helpers.AssemblyDirectory + ">");
            AllRuleSets = new RuleSets(Helpers.AssemblyDirectory);

            LogWriter.logDEBUG("RuleSets with " + AllRuleSets.Count().ToString() + " members");

            // Guards the indexer on an empty rule set collection.
            if (AllRuleSets.Count() > 0)
            {
                AllRuleSets[0].logDEBUG();
            }


        }


        public bool CanConvertFrom(string sidSpecification)
        {
            // called from constructor, initially and with each specific sid tag

            var retval = AllRuleSets.SourceExists(sidSpecification);

            // Only a recognized spec is remembered; an unknown one leaves the previous value in
            // place.
            if (retval)
            {
                this.requestedSourcespecification = sidSpecification;
            }

            LogWriter.logDEBUG("request for <" + sidSpecification + "> was " + (retval?"ok":"not ok") );

            return retval;    // return true if this sid specification is known (recognizes specifications like new_std_customer.json.7-8)
        }



        public string Specification
        {
            get
            {
                // Convert reads targetspecification, so this getter must have been called before
                // Convert or the target is null.
                targetspecification = Helpers.AssemblyName;
                LogWriter.logDEBUG("target spec is <" + Helpers.AssemblyName + ">");
                return Helpers.AssemblyName;   // should be the same name as the dll
            }
        }

        public void Convert(string sidSpecification, ISettingsAccess2 settingsAccess, IUserMessages userMessages)
        {

            LogWriter.logDEBUG("Convert: source=<" + this.requestedSourcespecification + "> target=<" + this.targetspecification + ">");


            // Path holds indexes into AllRuleSets, applied in the order listed.
            var path = AllRuleSets.getPath(this.requestedSourcespecification, this.targetspecification);

            // remove all unused
            for (int i = 0; i < AllRuleSets.Count(); i++)
            {
                if (path.Contains(i) == false)
                {
                    AllRuleSets[i].Clear();   // delete all ruleset contents
                    // Sets not on the path are nulled; all sets are read again at the end of
                    // Convert for the next sid tag.
                    AllRuleSets[i] = null;    // dispose ruleset
                    GC.Collect();
                    GC.WaitForPendingFinalizers();

                }

            }


            // we're asked to convert sidSpecification (the XML configuration file) using settingsAccess.GetCurrentData()
            // or stub data in SupportedSpecifications() to SettingsAccess.SetChanges(Dictionary<string, string> changes)
            foreach (var entry in path)
            {
                var ruleSet = AllRuleSets[entry];

                // A rule returning true skips exactly the next rule in the same set; the skip does
                // not carry into the next set.
                bool skipNext = false;
                foreach (var rule in ruleSet)
                {
                    if (skipNext)
                    {
                        skipNext = false;
                        continue;    // take next
                    }

                    skipNext = rule.execute(settingsAccess, userMessages);
                }


            }


            // Shows a modal box, so Convert blocks until the user dismisses it.
            MessageBox.Show("Conversion log-file can be found in <" + Helpers.AssemblyDirectory + "\\conversionlog.txt>");
            // Close releases the file; a later Convert on this instance appends to it.
            LogWriter.Close();   // close at the end
            AllRuleSets = new RuleSets(Helpers.AssemblyDirectory);

        }
    }
}
