/*
 * Holds one rule's name, expected argument count and pattern string, all as public fields set once
 * by the constructor.
 */
namespace SettingsConverter
{
    class RuleDescript
    {
        public string RuleName;
        public int NoOfArgs;
        public string RegexPattern;
        public RuleDescript(string RuleName_, int NoOfArgs_, string RegexPattern_)
        {
            RuleName = RuleName_;
            NoOfArgs = NoOfArgs_;
            RegexPattern = RegexPattern_;
        }
    }
}
