using System.Collections.Generic;
using System.Linq;
using Welririx.Core.Data;
using Welririx.Example;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Welririx.Billing.Tests
{
    /// <summary>Drives the applets through the console, as a user does, on a new store.</summary>
    public class Script
    {
        public CommandConsole Console { get; } = new CommandConsole();

        public Script()
        {
            DataStore.Current = new DataStore();
        }

        /// <summary>Runs the lines; returns what the last one showed.</summary>
        public string Run(params string[] p_Lines)
        {
            List<string> l_Shown = new List<string>();
            foreach (string l_Line in p_Lines) l_Shown = Console.Execute(l_Line);
            return string.Join("\n", l_Shown);
        }

        /// <summary>Opens Collections Setup and creates group G1 (key 2) under the setup (key 2).</summary>
        public Script WithGroup()
        {
            Run("open Welririx.Billing.CollectionsSetupApplet", "node Setup_0_2", "event OnContextMenuClick \"Create Group\"",
                "set ebGroupKey G1", "event OnSaveRecord");
            return this;
        }

        /// <summary>Adds scheme S1 (key 2) to group G1, managed by employee E1.</summary>
        public Script WithScheme()
        {
            WithGroup().Run("row Employee EmployeeID=E1 Name=\"Ann Lee\"", "node Group_0_2", "event OnContextMenuClick \"Create Scheme\"",
                "set ebSchemeKey S1", "set ebCollectionsManager E1", "event OnSaveRecord");
            return this;
        }

        /// <summary>Adds milestone M1 (key 2, level 1) to scheme S1.</summary>
        public Script WithMilestone()
        {
            WithScheme().Run("node SchemeMilestone_2_2", "event OnContextMenuClick \"Create Milestone\"",
                "set ebMilestoneCode M1", "set ebLevel 1", "event OnSaveRecord");
            return this;
        }
    }
}
