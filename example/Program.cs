/*
 * Reads commands one line at a time from a script file or the console, splits each line into words
 * (double quotes keep blanks) and dispatches on the first word to the one AppletHost, which keeps
 * whatever earlier commands opened or typed. Execute clears the host's Output before each command
 * and returns a copy afterwards, so each command's lines stand alone. Commands whose host call
 * returns only a Result go through Quiet, which prints that result only on failure. The row
 * command builds reference data itself, limited to ReferenceTables.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;

namespace Welririx.Example
{
    /// <summary>
    /// The start: does the host's part (the browser and the user) for the applets, one typed command a line.
    /// </summary>
    public class CommandConsole
    {
        /// <summary>
        /// Shown for an unknown command, after a missing-argument error and at the start of an
        /// interactive session.
        /// </summary>
        public const string Help =
            "open <moniker> [args]            open an applet (e.g. Welririx.Billing.CollectionsSetupApplet)\n" +
            "set <control> <value>            type a value into a control (a grid column: the row being edited)\n" +
            "node <nodeId>                    select a tree node\n" +
            "grid <grid> add [col=value ...]  post a new row (the row being edited plus the cells given)\n" +
            "grid <grid> edit <key> [col=value ...] | delete <key> | select <key>\n" +
            "event <handler> [from <control>] [args]   fire a handler, from its source control\n" +
            "pick <row>                       pick a row (from 1) in the open search\n" +
            "cancel                           close the open search without a pick\n" +
            "row <Entity> Field=value ...     add reference data (Employee, ContactIdentity, Formula, ...)\n" +
            "show                             the page: tree, control values, grid rows\n" +
            "# comment";

        /// <summary>The tables a user may fill with `row`: the other modules' reference data and the Billing code tables, never the applet's own.</summary>
        public static readonly string[] ReferenceTables =
        {
            "Employee", "Contact", "ContactIdentity", "ServiceRequestType", "LineItemSetup", "AlertDefinition", "AlertReason", "LogType",
            "DelinquencyResolution", "CollectionsResolution", "LienResolution", "CreditRatingPoints", "Formula", "CorrespondenceProcessSetup"
        };

        /// <summary>
        /// One host for the console's whole life, so any state it keeps carries from one command
        /// line to the next.
        /// </summary>
        public AppletHost Host { get; } = new AppletHost();

        /// <summary>Runs one command line; returns what the host shows.</summary>
        public List<string> Execute(string p_Line)
        {
            // Must come first: Quiet reads an empty Output as nothing shown yet, and the returned
            // copy has to hold only this command's lines.
            Host.Output.Clear();
            List<string> l_Words = Split(p_Line);
            if (l_Words.Count == 0 || l_Words[0].StartsWith("#")) return new List<string>();
            // Only the command word is lowered, so SHOW works while control names, keys and values
            // keep their case.
            string l_Command = l_Words[0].ToLowerInvariant();
            List<string> l_Args = l_Words.Skip(1).ToList();
            try
            {
                switch (l_Command)
                {
                    case "open":
                        // Arguments after the moniker go over as strings, so open
                        // Welririx.Billing.CollectionsSetupApplet 5 passes the string "5", not a
                        // number.
                        Host.Open(l_Args[0], l_Args.Skip(1).Cast<object>().ToArray());
                        break;
                    case "set":
                        // The value is the remaining words joined by single blanks: set Name a   b
                        // gives "a b", while set Name "a   b" keeps the three blanks.
                        Quiet(Host.Set(l_Args[0], string.Join(" ", l_Args.Skip(1))));
                        break;
                    case "node":
                        Quiet(Host.SelectNode(l_Args[0]));
                        break;
                    case "grid":
                        // Only add has no key, so its cells start one word earlier. For example,
                        // grid Milestones edit 7 Code=M1 gives action edit, key "7" and cells
                        // {Code: M1}, while grid Milestones add Code=M1 passes a null key.
                        bool l_Add = l_Args[1] == "add";
                        Quiet(Host.Grid(l_Args[0], l_Args[1], l_Add ? null : l_Args[2], Cells(l_Args.Skip(l_Add ? 2 : 3))));
                        break;
                    case "event":
                        // A source needs both the word from and a control after it. For example,
                        // event Save from Grid1 x gives source Grid1 and args ["x"], while event
                        // Save from has no source and passes "from" as an argument.
                        string l_Source = l_Args.Count > 2 && l_Args[1] == "from" ? l_Args[2] : null;
                        Host.Fire(l_Args[0], l_Source, l_Args.Skip(l_Source == null ? 1 : 3).Cast<object>().ToArray());
                        break;
                    case "pick":
                        Host.Pick(Converter.CastToInt(l_Args[0]));
                        break;
                    case "cancel":
                        Quiet(Host.Cancel());
                        break;
                    case "row":
                        AddRow(l_Args[0], Cells(l_Args.Skip(1)));
                        break;
                    case "show":
                        Host.Output.AddRange(Host.Show());
                        break;
                    default:
                        Host.Output.Add(Help);
                        break;
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                Host.Output.Add("  missing argument; commands:\n" + Help);
            }
            // Returns a copy, so the next Execute clearing Output does not empty a list the caller
            // still holds.
            return Host.Output.ToList();
        }

        public void Run(TextReader p_Input, TextWriter p_Output)
        {
            string l_Line;
            while ((l_Line = p_Input.ReadLine()) != null)
            {
                // Blank lines are skipped without echo; every other line is echoed trimmed after
                // "> ", ahead of its output.
                if (l_Line.Trim().Length == 0) continue;
                p_Output.WriteLine("> " + l_Line.Trim());
                foreach (string l_Shown in Execute(l_Line)) p_Output.WriteLine(l_Shown);
            }
        }

        // a command without its own result shows only a failure
        private void Quiet(Result p_Result)
        {
            // A successful result shows nothing; a failure is shown only if the host wrote no
            // lines of its own.
            if (p_Result.HasFailed && Host.Output.Count == 0) Host.Output.Add("  result: " + p_Result);
        }

        private void AddRow(string p_Entity, IDictionary<string, string> p_Fields)
        {
            // Names outside ReferenceTables are refused before any type lookup; the Contains match
            // is exact and case-sensitive.
            Type l_Type = ReferenceTables.Contains(p_Entity) ? Component.TypeOfEntity(p_Entity) : null;
            if (l_Type == null)
            {
                Host.Output.Add("  no table " + p_Entity);
                return;
            }
            // The entity type needs a public parameterless constructor for this call to succeed.
            Component l_Row = (Component)Activator.CreateInstance(l_Type);
            foreach (var l_Field in p_Fields)
            {
                // The first field the row rejects ends the command, and the row is not added.
                if (!l_Row.SetValueAt(l_Field.Key, l_Field.Value))
                {
                    Host.Output.Add("  no field " + p_Entity + "." + l_Field.Key);
                    return;
                }
            }
            Result l_Result = l_Row.Add();
            Host.Output.Add(l_Result.HasFailed ? "  result: " + l_Result : "  added " + p_Entity + " key " + l_Row.PrimaryKey);
        }

        private static Dictionary<string, string> Cells(IEnumerable<string> p_Words)
        {
            Dictionary<string, string> l_Cells = new Dictionary<string, string>();
            foreach (string l_Word in p_Words)
            {
                int l_Equals = l_Word.IndexOf('=');
                // Words with no '=' or starting with '=' are dropped, and the value keeps any
                // further '='. For example, a=b=c gives a → "b=c". A repeated name keeps its last
                // value.
                if (l_Equals > 0) l_Cells[l_Word.Substring(0, l_Equals)] = l_Word.Substring(l_Equals + 1);
            }
            return l_Cells;
        }

        // words split at blanks; "double quotes" keep blanks
        private static List<string> Split(string p_Line)
        {
            List<string> l_Words = new List<string>();
            StringBuilder l_Word = new StringBuilder();
            // l_Any marks a word as started, so "" still gives an empty word while runs of blanks
            // give none.
            bool l_Quoted = false, l_Any = false;
            foreach (char l_Char in p_Line.Trim())
            {
                // The quote character itself is never kept, and an unclosed quote runs to the end
                // of the line.
                if (l_Char == '"') { l_Quoted = !l_Quoted; l_Any = true; }
                else if (char.IsWhiteSpace(l_Char) && !l_Quoted)
                {
                    if (l_Any) l_Words.Add(l_Word.ToString());
                    l_Word.Clear();
                    l_Any = false;
                }
                else { l_Word.Append(l_Char); l_Any = true; }
            }
            if (l_Any) l_Words.Add(l_Word.ToString());
            return l_Words;
        }

        public static int Main(string[] p_Args)
        {
            CommandConsole l_Console = new CommandConsole();
            if (p_Args.Length > 0)
            {
                // Only the first argument is read, as a script path; the file is closed when Run
                // returns.
                using (StreamReader l_File = new StreamReader(p_Args[0])) l_Console.Run(l_File, System.Console.Out);
            }
            else
            {
                System.Console.WriteLine("Collections Setup console. Commands:\n" + Help);
                l_Console.Run(System.Console.In, System.Console.Out);
            }
            // The exit code is 0 whatever the commands did.
            return 0;
        }
    }
}
