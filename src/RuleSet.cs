using System;
using System.Collections.Generic;
using System.IO;
using System.Collections;
using System.Linq;

namespace SettingsConverter
{
    /// <summary>
    /// The rules of one conversion file, together with the firmware versions it converts from and
    /// to.
    /// </summary>
    public class RuleSet : List<Rule>
    {
        public int ID;
        public List<String> Targets;
        public List<String> Sources;

        /// <summary>
        /// Constructs a new RuleSet by reading the respective Convert.txt file and saving its rule
        /// </summary>
        /// <param name="PathAndFile">The path to the respective file set</param>
        /// <param name="id_">the ID with which it is decleared valid in the respective file set</param>
        public RuleSet(String PathAndFile, int id_)
        {
            this.ID = id_;
            this.Targets = new List<String>();
            this.Sources = new List<String>();
            StreamReader fileReader;

            //read source firmware defined in Convert.file
            fileReader = new StreamReader(File.OpenRead(PathAndFile));
            while (!fileReader.EndOfStream)
            {
                String line = fileReader.ReadLine().Trim();
                if (line.StartsWith("-SOURCE:"))
                {
                    line = line.Substring("-SOURCE:".Length);
                    line = line.Trim();
                    if (line != "")
                    {
                        this.Sources.Add(line.Trim());                        
                    }
                }
            }
            fileReader.Close();
            //read target firmware defined in Convert.file
            fileReader = new StreamReader(File.OpenRead(PathAndFile));
            while (!fileReader.EndOfStream)
            {
                String line = fileReader.ReadLine().Trim();
                if (line.StartsWith("-TARGET:"))
                {
                    line = line.Substring("-TARGET:".Length);
                    line = line.Trim();
                    if (line != "")
                    {
                        this.Targets.Add(line.Trim());                       
                    }
                }
            }
            fileReader.Close();


            fileReader = new StreamReader(File.OpenRead(PathAndFile));
                while (!fileReader.EndOfStream)
                {
                    String readLine = fileReader.ReadLine().Trim();
                    // Every line, the source and target lines included, is offered to the rule
                    // pool; lines it does not recognize are dropped.
                    Rule r = AllRulesPool.getRule(readLine);

                    // add the read rule only if it can be reckognized
                    if (r != null)
                    {
                        this.Add(r);
                    }
                }
                fileReader.Close();
        }

        /// <summary>
        /// Determines whether the specified target is target for this rule set
        /// </summary>
        /// <param name="target">The target.</param>
        /// <returns>
        ///   <c>true</c> if [is target] [the specified target]; otherwise, <c>false</c>.
        /// </returns>
        public bool isTarget(String target)
        {
            return this.Targets.Contains(target);
        }

        /// <summary>
        /// Determines whether the specified source is a source fir this Rule Set
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>
        ///   <c>true</c> if the specified source is a source; otherwise, <c>false</c>.
        /// </returns>
        public bool isSource(String source)
        {
            return Sources.Contains(source);
        }

        /// <summary>
        /// Returns all relevant Info (the Rules, that are contained, the TArgets and the Sources)
        /// </summary>
        /// <returns></returns>
        public List<string> INFO()
        {
            List<String> list = new List<String>();
            list.Add("RuleSet: ID=" + ID + ", # of rules =" + this.Count());
            String line = "Targets: ";
            foreach (String t in Targets)
            {
                line += "<"+t+">";
            }
            list.Add("  "+line);
            line = "Sources: ";
            foreach (String s in Sources)
            {
                line += "<" + s + ">";
            }
            list.Add("  "+line);            
            return list;
        }

        /// <summary>
        /// Logs complete Info of this Ruleset to Debug log
        /// </summary>
        public void logDEBUG()
        {
            foreach (String line in INFO())
            {
                LogWriter.logDEBUG(line);
            }
        }
    }


    /// <summary>
    /// used to sort Rulesets by their version number
    /// </summary>
    public class ReverseComparer : IComparer
    {
        public int Compare(Object x, Object y)
        {
            // Swapping the arguments sorts in descending order, so dated file names come newest
            // first and get the lowest IDs.
            return (new CaseInsensitiveComparer().Compare(y, x));
        }
    }


/// <summary>
///  Collecztion of all Rule Sets defined (each within each subdirectory [date]
/// </summary>
    public class RuleSets: List < RuleSet >
    {
        /// <summary>
        /// Constructs the collection by reading all valid rule set subdirs (everything start with 8 digits and ends with .CONVERT.txt
        /// </summary>
        /// <param name="path">the path to to rule files to be read</param>
        public RuleSets(String path)
        {



            // IDs count only matching rule files, in sorted order, so they shift whenever a rule
            // file is added or removed.
            String[] Filenames = System.IO.Directory.GetFiles(path);            
            IComparer myComparer = new ReverseComparer();            
            Array.Sort(Filenames, myComparer);

            Int32 FileCounter = 0;


            foreach (string Filename in Filenames)
            {
                string onlyName = Path.GetFileName(Filename);
                bool isRuleFile = false;
                // A valid name is eight digits, an optional underscore and two characters, then
                // ".CONVERT.txt"; the dot before "txt" is unescaped and matches any character.
                System.Text.RegularExpressions.Regex RuleFileRegEx = new System.Text.RegularExpressions.Regex("^\\d{8}\\.CONVERT.txt$");
                isRuleFile = RuleFileRegEx.IsMatch(onlyName);
                //Rule files may also carry a two character suffix after the date
                RuleFileRegEx = new System.Text.RegularExpressions.Regex("^\\d{8}_..\\.CONVERT.txt$");
                isRuleFile |= RuleFileRegEx.IsMatch(onlyName);
                if (isRuleFile)
                {
                    this.Add(new RuleSet(Filename, FileCounter++));
                }
            }

        }


        /// <summary>
        /// Gets the rulesets for source.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>a list of RulSets that have the specified source as source</returns>
        public List<RuleSet> getRulesetsForSource(String source)
        {
            List<RuleSet> filteredList = new List<RuleSet>();

            foreach (RuleSet r in this)
            {
                if (r.isSource(source))
                {
                    filteredList.Add(r);
                }
            }            
            return filteredList;
        }

        /// <summary>
        /// Gets the rulesets for a list of sources.
        /// </summary>
        /// <param name="sources">The sources.</param>
        /// <returns>a List of rule sets that have one of the specified sources as source</returns>
        private List<RuleSet> getRulesetsForSources(List<String> sources)
        {
            List<RuleSet> rets = new List<RuleSet>();
            foreach (var src in sources)
            {
                var rss = getRulesetsForSource(src);
                foreach (var rs in rss)
                {
                    rets.Add(rs);
                }
            }
            return rets;
        }

        /// <summary>
        /// determines whether a source path is contained
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns> true if any Rule set is found that hasthe specified source (excluding details as name detauils), false else</returns>
        public bool SourceExists(String source)
        {
            bool exists = false;

            foreach (var rs in this)
            {
                if(rs.isSource(source))
                {
                    exists = true;
                    break;
                }
            }
            return exists;
        }


        /// <summary>
        /// Depth-first search over chained rule sets: a set's targets become the sources of the
        /// next sets; the comma-separated ID path is returned, or "" when none leads to the target.
        /// </summary>
        private String crawl(String target, RuleSet rs, String list, Int32 recursiondepth)
        {
            // The counter is the depth of this branch and caps a chain at the number of rule sets.
            if (recursiondepth++ > this.Count())
            {
                return "";
            }

            if (rs.isTarget(target))
            {
                return list;
            }

            List<RuleSet> rss=getRulesetsForSources(rs.Targets);

            foreach (var r in rss)
            {              
                // A set already on this chain is not entered again, so a cycle ends there.
                if (("," + list + ",").Contains("," + r.ID.ToString() + ","))
                {
                    continue;
                }
                // The first path found is returned, not the shortest one. The depth is passed by
                // value, so dead ends tried before a branch do not use up its cap.
                String p1 = crawl(target, r, list + "," + r.ID.ToString(), recursiondepth);
                if (p1 != "")
                {
                    return p1;
                }
            }
            return "";

        }


        /// <summary>
        /// Gets the path of Rule sets in order to find a route between the two specified settings.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="target">The target.</param>
        /// <returns></returns>
        public List<Int32> getPath(String source, String target)
        {
            // The result lists rule set IDs in the order they have to be applied; it is empty when
            // no chain links source to target.
            List<Int32> retList = new List<Int32>();            
            
            String chainString="";

            List<RuleSet> rs = getRulesetsForSource(source);

            // Candidate start sets are tried in sorted order, newest file first, and the first
            // that reaches the target wins.
            foreach (RuleSet r in rs)
            {
                    if (r != null)
                    {
                        Int32 rec = 0;
                        chainString = crawl(target, r, r.ID.ToString(), rec);
                        if (chainString != "")
                        {
                            break;
                        }
                    }
            }


            String[] ids = chainString.Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            Int32 id;

                // Parsing stops at the first entry that is not a number, keeping only the IDs
                // before it.
                foreach (String capID in ids)
                {
                    try
                    {
                        id = Int32.Parse(capID);
                    }
                    catch
                    {
                        break;
                    }
                    retList.Add(id);
                }

            

            return retList;
        }
    }
}
