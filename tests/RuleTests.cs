/*
 * Tests the plug-in's parsing parts directly: number and manager-command text, ill-formed manager
 * byte text in a rule set, which rule files RuleSets picks up from a folder, and which rule lines
 * AllRulesPool turns into rules. Only the byte-text test runs a full conversion through Host.
 */
using System.IO;
using SettingsConverter;
using Xunit;

namespace Tests
{
    public class RuleTests
    {
        [Fact]
        public void NumbersAndManagerCommandsParse()
        {
            bool ok = true;
            Assert.Equal(31, Helpers.GetINT("0x1F", ref ok));
            Assert.True(ok);
            // Without the 0x prefix the same digits fail: the result is 0 and ok turns false.
            Assert.Equal(0, Helpers.GetINT("1F", ref ok));
            Assert.False(ok);
            // The overload with a default returns that default, here -5, for text it cannot read.
            Assert.Equal(-5, Helpers.GetINT("zz", -5));

            // Text major.minor gives major * 100 + minor: "3.5" is 305 and "3.15" is 315; a plain
            // number stays as it is, and three parts give 0.
            Assert.Equal(305, Helpers.convertManagerCommands("3.5"));
            Assert.Equal(315, Helpers.convertManagerCommands("3.15"));
            Assert.Equal(42, Helpers.convertManagerCommands("42"));
            Assert.Equal(0, Helpers.convertManagerCommands("1.2.3"));
        }

        [Fact]
        public void ManagerByteTextOfTheWrongFormGivesTheDefaults()
        {
            var host = new Host().Run("badbytes");
            Assert.Equal("0", host.Target("Bad.LM.DelayOn"));
            Assert.Equal("235", host.Target("Bad.LM.InputSelector2"));
            Assert.Equal("1001", host.Target("Bad.AM.Analog2"));
            Assert.Equal("201", host.Target("Bad.AM.Logic2"));
        }

        [Fact]
        public void RuleSetsReadOnlyRuleFileNamesAndMayFindNoChain()
        {
            var folder = Path.Combine(Path.GetTempPath(), "rulesets-test");
            Directory.CreateDirectory(folder);
            // Each name differs from the first in its digit count, its letters after the
            // underscore, a leading letter or the case of CONVERT; only two of the six are
            // counted.
            foreach (var name in new[] { "20240101.CONVERT.txt", "20240102_ab.CONVERT.txt", "2024010.CONVERT.txt", "20240103_abc.CONVERT.txt", "x20240104.CONVERT.txt", "20240105.convert.txt" })
            {
                File.WriteAllText(Path.Combine(folder, name), "-SOURCE: a\n-TARGET: b\n");
            }
            var ruleSets = new RuleSets(folder);
            Assert.Equal(2, ruleSets.Count);
            // Every file leads from a to b, so no chain reaches c and getPath gives an empty
            // result.
            Assert.Empty(ruleSets.getPath("a", "c"));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void UnknownRuleLinesGiveNoRule()
        {
            // A file's -SOURCE: header and a copy line in this quoted form give no rule, while
            // store*: keeps its star in Command.
            Assert.Null(AllRulesPool.getRule("-SOURCE: a"));
            Assert.Null(AllRulesPool.getRule("copy: \"a\" \"b\""));
            Assert.Equal("store*:", AllRulesPool.getRule("store*: a b").Command);
        }
    }
}
