/*
 * Checks the plug-in end to end through Host. The tests cover its specification, which source
 * specifications it accepts, and, for each rule set, the target settings, notes and messages that
 * Convert produces and the conversionlog.txt it writes. Most tests seed Access.Source by hand, run
 * one conversion and compare targets as invariant text, where a setting that was never written
 * reads as null.
 */
using System;
using System.IO;
using System.Linq;
using SettingsConverter;
using Xunit;

namespace Tests
{
    public class JobTests
    {
        /// <summary>
        /// The log is looked for in the test AppDomain's base directory, the folder the plug-in dll
        /// is loaded from.
        /// </summary>
        static readonly string LogFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "conversionlog.txt");

        [Fact]
        public void SpecificationIsTheDllName()
        {
            var library = new SampleISettingsConversionLibrary2();
            Assert.Equal("SettingsConverter", library.Specification);
            // Convert is never called here, so the test closes the static log writer itself before
            // the next test uses it.
            LogWriter.Close();
        }

        [Fact]
        public void CanConvertFromTheSourcesOfRuleFilesOnly()
        {
            var library = new SampleISettingsConversionLibrary2();
            Assert.True(library.CanConvertFrom("chain.src"));
            Assert.True(library.CanConvertFrom("chain.mid"));
            // chain.dead has rule files but is not accepted, and an unknown name is refused too.
            Assert.False(library.CanConvertFrom("chain.dead"));
            Assert.False(library.CanConvertFrom("unknown"));
            LogWriter.Close();
        }

        [Fact]
        public void ChainRunsItsFilesInOrderAndNoOther()
        {
            var host = new Host().Run("chain.src");
            // Both hop messages arrive in file order, and no message from chain.dead, so the chain
            // stops where its files end.
            Assert.Equal(new[] { "first hop", "second hop" }, host.Messages.Informations);

            // A second sid tag, converted by the same instance, appends to the same log.
            host.Run("messages");
            Assert.Equal(new[] { "first hop", "second hop", "plain thing" }, host.Messages.Informations);
            // The log keeps the lines of both runs, each info text wrapped in angle brackets.
            Assert.Equal(new[] { "info: <first hop>", "info: <second hop>", "info: <plain thing>" }, File.ReadAllLines(LogFile).Where(line => line.StartsWith("info:")));
        }

        [Fact]
        public void MessagesReachTheUserAndNotesTheTarget()
        {
            var host = new Host().Run("messages");
            Assert.Equal(new[] { "bad thing" }, host.Messages.Errors);
            Assert.Equal(new[] { "odd thing" }, host.Messages.Warnings);
            Assert.Equal(new[] { "plain thing" }, host.Messages.Informations);
            Assert.Equal("converted by a test", host.Access.Notes);
        }

        [Fact]
        public void VariablesAreStoredComputedAndReadBack()
        {
            var host = new Host();
            host.Access.Source["Vars.Three"] = "3";
            host.Access.Source["Vars.Ten"] = "10";
            host.Run("variables");
            Assert.Equal("20", host.Target("Out.Arith"));
            Assert.Equal("60", host.Target("Out.Stored"));
            Assert.Equal("0", host.Target("Out.And"));
            Assert.Equal("10", host.Target("Out.Or"));
            // The division by zero costs only the rule that holds it: Out.Skipped stays unwritten,
            // and a single warning reports it.
            Assert.Null(host.Target("Out.Skipped"));
            Assert.StartsWith("Error occurred <Division by zero.", Assert.Single(host.Messages.Warnings));
        }

        [Fact]
        public void AddWritesBasicSettingsAndManagerBlocks()
        {
            var host = new Host().Run("add");
            Assert.Equal("1.5", host.Target("Add.Num"));
            // Field names and expected numbers pair up by position, so both arrays must be kept in
            // the same order.
            Assert.Equal(new[] { "5", "6", "1", "2", "3", "4", "5", "201", "301", "1" },
                new[] { "DelayOn", "DelayOff", "UnaryOperator1", "BinaryOperator1", "UnaryOperator2", "BinaryOperator2", "UnaryOperator3", "InputSelector1", "InputSelector2", "InputSelector3" }.Select(f => host.Target("Add.LM." + f)));
            Assert.Equal(new[] { "1001", "2", "201", "202", "2", "5", "1" },
                new[] { "Analog1", "Analog2", "Logic1", "Logic2", "Constant1", "Operators", "FunctionType" }.Select(f => host.Target("Add.AM." + f)));
        }

        [Fact]
        public void CopyConvertsEachType()
        {
            var host = new Host();
            host.Access.Source["Copy.Enum"] = "3";
            host.Access.Source["Copy.Flag"] = true;
            host.Access.Source["Copy.Int"] = "7";
            // 4294967295 is 0xFFFFFFFF, the largest unsigned 32-bit value; read as a signed Int32
            // it is -1, which is what Out.Big expects.
            host.Access.Source["Copy.Big"] = "4294967295";
            host.Access.Source["Copy.Bad"] = "abc";
            host.Access.Source["Copy.Analog"] = "2.5";
            host.Access.Source["Copy.Text"] = new string('t', 39) + "cut off";
            host.Access.Source["Copy.Other"] = "hello";
            host.Run("copy");
            Assert.Equal("3", host.Target("Out.Enum"));
            Assert.Equal("1", host.Target("Out.Flag"));
            Assert.Equal("14", host.Target("Out.Int"));
            Assert.Equal("-1", host.Target("Out.Big"));
            // Text that is not a number writes no target and adds the first expected warning
            // instead.
            Assert.Null(host.Target("Out.Bad"));
            Assert.Equal("5", host.Target("Out.Analog"));
            // 46 characters of text are cut to their first 39, with the second warning.
            Assert.Equal(new string('t', 39), host.Target("Out.Text"));
            Assert.Equal("hello", host.Target("Out.Other"));
            Assert.Equal(new[] { "could not convert \"Bad\". Please check manually", "text for element Text was shortened" }, host.Messages.Warnings);
        }

        [Fact]
        public void IndexMapsRemapLogicAndAnalogBlocks()
        {
            var host = new Host();
            foreach (var field in new[] { "UnaryOperator1", "UnaryOperator2", "UnaryOperator3", "BinaryOperator1", "BinaryOperator2", "DelayOn", "DelayOff" })
            {
                host.Access.Source["Map.LM." + field] = 2;
                // Seeds Out.LM.* with 0 so that a TargetStructureSetting("Out.LM") call finds a
                // key under that prefix; with none, SettingsAccess throws KeyNotFoundException.
                host.Access.Target["Out.LM." + field] = 0;
            }
            host.Access.Source["Map.LM.InputSelector1"] = 305;
            host.Access.Source["Map.LM.InputSelector2"] = 7;
            host.Access.Source["Map.LM.InputSelector3"] = 305;
            host.Access.Source["Map.AMIndex"] = "12";
            host.Run("maps");
            // Selectors 1 and 3 both hold 305 and both come out as 401, while 7 passes through
            // unchanged.
            Assert.Equal(new[] { "401", "7", "401" }, new[] { 1, 2, 3 }.Select(i => host.Target("Out.LM.InputSelector" + i)));
            Assert.Equal("2", host.Target("Out.LM.DelayOff"));
            Assert.Equal("315", host.Target("Out.AM.Analog1"));
            // A value that maps cleanly adds no warning.
            Assert.Empty(host.Messages.Warnings);
        }

        [Fact]
        public void SkipRulesSkipTheNextRuleOnSourceText()
        {
            var host = new Host();
            host.Access.Source["Skip.Mode"] = "on";
            host.Run("skip");
            // Keys are sorted before comparing, so the order in which rules wrote them does not
            // matter; with Mode "on", Out.A and Out.C must stay unwritten.
            Assert.Equal(new[] { "Out.B", "Out.D", "Out.E" }, host.Access.Target.Keys.OrderBy(k => k));
        }

        [Fact]
        public void FailingRuleBecomesWarningAndConversionGoesOn()
        {
            var host = new Host().Run("failing");
            Assert.StartsWith("Error occurred <", Assert.Single(host.Messages.Warnings));
            // The rule after the failing one still writes its target, so one failure does not end
            // the conversion.
            Assert.Equal(new[] { "Out.After" }, host.Access.Target.Keys);
        }

        [Fact]
        public void LogFileBesideTheDllAndMessageBoxEndConvert()
        {
            var host = new Host().Run("messages");
            // Each Convert ends with exactly one message box, which the Host timer closes.
            Assert.Equal(1, host.BoxesClosed);
            var lines = File.ReadAllLines(LogFile);
            Assert.Equal("---Conversion log----", lines[0]);
            Assert.StartsWith(DateTime.Now.ToShortDateString(), lines[1]);
            // After the header and date lines, the log lists the messages grouped as errors,
            // warnings, then infos, each kind with its own prefix.
            Assert.Equal(new[] { "Error: <bad thing>", "Warning: <odd thing>", "info: <plain thing>" }, lines.Skip(2));
        }
    }
}
