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
        /// <summary>
        /// One console serves every Run, so the open applet and the selected node carry over
        /// between calls.
        /// </summary>
        public CommandConsole Console { get; } = new CommandConsole();

        public Script()
        {
            // DataStore.Current is static, which is why the assembly turns off parallel test runs.
            DataStore.Current = new DataStore();
        }

        /// <summary>Runs the lines; returns what the last one showed.</summary>
        public string Run(params string[] p_Lines)
        {
            List<string> l_Shown = new List<string>();
            // Each line's output replaces the one before; only the last is returned.
            foreach (string l_Line in p_Lines) l_Shown = Console.Execute(l_Line);
            return string.Join("\n", l_Shown);
        }

        /// <summary>Selects each node in turn and expands it, as a user opens the tree down to a node.</summary>
        public Script Expand(params string[] p_NodeIds)
        {
            // Ids are taken in the order given, so callers list a parent before its child.
            foreach (string l_NodeId in p_NodeIds) Run("node " + l_NodeId, "event OnExpandNode");
            return this;
        }

        /// <summary>Opens Collections Setup and creates group G1 (key 2) under the setup (key 2); the tree shows the group.</summary>
        public Script WithGroup()
        {
            Run("open Welririx.Billing.CollectionsSetupApplet", "node Setup_0_2", "event OnContextMenuClick \"Create Group\"",
                "set ebGroupKey G1", "event OnSaveRecord");
            return Expand("Setup_0_2");
        }

        /// <summary>Adds scheme S1 (key 2) to group G1, managed by employee E1; the tree shows its folders.</summary>
        public Script WithScheme()
        {
            // The employee row must exist before the scheme is saved with E1 as its manager.
            WithGroup().Run("row Employee EmployeeID=E1 Name=\"Ann Lee\"", "node Group_0_2", "event OnContextMenuClick \"Create Scheme\"",
                "set ebSchemeKey S1", "set ebCollectionsManager E1", "event OnSaveRecord");
            return Expand("Group_0_2", "Scheme_2_2");
        }

        /// <summary>Adds milestone M1 (key 2, level 1) to scheme S1; the tree shows its action nodes.</summary>
        public Script WithMilestone()
        {
            WithScheme().Run("node SchemeMilestone_2_2", "event OnContextMenuClick \"Create Milestone\"",
                "set ebMilestoneCode M1", "set ebLevel 1", "event OnSaveRecord");
            return Expand("SchemeMilestone_2_2", "Milestone_2_2");
        }
    }
}
