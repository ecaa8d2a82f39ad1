using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace SettingsConverter
{
    public static class AllRulesPool
    {


        /// <summary>
        /// Returns null when no pattern matches the trimmed line, so callers must handle unknown or
        /// blank lines.
        /// </summary>
        public static Rule getRule(string textline)
        {

            // this function is a pool factory for the rules

            textline = textline.Trim();

            Rule theRule = null;

            foreach (var ruledescr in TheRules)
            {

                // see if we recognize any of the rules in the list of regular expressions
                var regex = new Regex(ruledescr.RegexPattern);
                // The list is tried in order and the first match wins; "store:" cannot match
                // "store*:" because its pattern requires the colon right after "store".
                if (regex.IsMatch(textline))
                {
                    // ok, rule found - createa new rule object and return it
                    string newRuleName = regex.Replace(textline, "$1");


                    // Group 1 is the keyword; arguments come from groups 2 onward, so a rule with
                    // NoOfArgs 3 reads $2, $3 and $4.
                    List<string> args = new List<string>();
                    for (int ii = 0; ii < ruledescr.NoOfArgs; ii++)
                    {
                        // Replace on an anchored full-line pattern yields exactly the group text,
                        // e.g. "store: A B" with "$3" gives "B".
                        args.Add(regex.Replace(textline, "$" + (ii + 2).ToString()));
                    }

                    theRule = new Rule(newRuleName, args);
                    break;
                }
            }

            return theRule;
        }

        /// <summary>
        /// The patterns use greedy ".*" inside quotes, so a quoted argument that itself holds a
        /// quote and a space can split differently than intended.
        /// </summary>
        static List<RuleDescript> TheRules = new List<RuleDescript>
        {
            // regular rules

            new RuleDescript("error:", 1, "^(error:)\\s*(.*)$"),
            new RuleDescript("warning:", 1, "^(warning:)\\s*(.*)$"),
            new RuleDescript("info:", 1, "^(info:)\\s*(.*)$"),    
            new RuleDescript("notes:", 1, "^(notes:)\\s*(.*)$"),   


            new RuleDescript("store:", 2, "^(store:)\\s*(\\S+)\\s+(\\S+)\\s*$"),   // store: CONTROL_LM PROT_LM
            new RuleDescript("store*:", 2, "^(store\\*:)\\s*(\\S+)\\s+(\\S+)\\s*$"),   // store*: CONTROL_LM PROT_LM    // the * suppressed the logger fallback (for float values)
            new RuleDescript("store@:", 3, "^(store@:)\\s*(\\S+)\\s+\"([^\"]*)\"\\s+\"([^\"]*)\"\\s*$"),  // store@: FREQTOL_LOWLIMIT "PROT_LM.[0]" "PROT_AM.[0]"

            new RuleDescript("math:", 3, "^(math:)\\s*(\\S+)\\s+(\\S+)\\s+(\\S+)\\s*$"),   // math: testvar1 plus testvar2

            new RuleDescript("add:", 4, "^(add:)\\s*\"(.*)\"\\s+\"(.*)\"\\s+\"(.*)\"\\s+(\\S+)\\s*$"),   // add: "test.set.1..AM" "HELLOd" "MommyN" testmin

            new RuleDescript("copy:", 6, "^(copy:)\\s*\"(.*)\"\\s+\"(.*)\"\\s+\"(.*)\"\\s+\"(.*)\"\\s+(\\S+)\\s+(\\S+)\\s*$"),   // copy: "PROT_LM" "test.set.1..LM" "" "" "AM" 11 24         // from prot_lm tl test.set.1 11 from AM 24

            new RuleDescript("copy_AM:", 4, "^(copy_AM:)\\s*\"(.*)\"\\s+\"(.*)\"\\s+\"(.*)\"\\s+\"(.*)\"\\s*$"),   // copy: "PROT_AM.AM_3_TRIP_ALARM" "test.set.1..AM.AM_3_VALUE" "" ""

            new RuleDescript("cmdmap_LM:", 2, "^(cmdmap_LM:)\\s*([\\d\\.]+)\\s+([\\d\\.]+)\\s+\"(.*)\".*$"),   // cmdmap_LM: 34  67  "bla bla".     index to httpservice 34 .. 67
            new RuleDescript("cmdmap_AM:", 2, "^(cmdmap_AM:)\\s*([\\d\\.]+)\\s+([\\d\\.]+)\\s+\"(.*)\".*$"),   // cmdmap_AM: 70 122  "bla bla".     index to httpservice 70 .. 122

            new RuleDescript("skip_if:", 3, "^(skip_if:)\\s*\"(.*)\"\\s+\"(.*)\"\\s+(\\S+)\\s*$"),        // skip_if: "PROT_LM" "PROT_AM" 0
            new RuleDescript("skip_ifnot:", 3, "^(skip_ifnot:)\\s*\"(.*)\"\\s+\"(.*)\"\\s+(\\S+)\\s*$"),      // skip_ifnot: "SPEED_LM" "SPEED_AM" 0

        };


    }
}
