// Stand-in for the Welririx platform: search applets, and the host that does the browser's part
// (opens applets by moniker, posts control values, calls handlers by name, hands picks back).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Search
{
    /// <summary>An applet that lists the rows of one table in its page's grid; the user picks one.</summary>
    public class SearchApplet : VisualApplet
    {
        private DBOperativeCollection m_Filter;

        /// <summary>The control a plain search fills with the picked row's field.</summary>
        public string SourceId { get; set; }
        public string SourceField { get; set; }

        /// <summary>Shows the page; its grid lists the rows that match the filter.</summary>
        public Result InitView(bool p_Single, bool p_Close, string p_PageUrl, DBOperativeCollection p_Filter = null)
        {
            m_Filter = p_Filter;
            return SetViewPage(p_PageUrl);
        }

        /// <summary>A plain search over a table, with a column for each field.</summary>
        public Result InitSearch(string p_Entity, DBOperativeCollection p_Filter)
        {
            Type l_Type = Component.TypeOfEntity(p_Entity);
            if (l_Type == null) return new Result(this, 2, ResultSeverity.Error, "No table " + p_Entity);
            m_Filter = p_Filter;
            Grid l_Grid = new Grid { ID = "grdSearch" };
            foreach (PropertyInfo l_Property in l_Type.GetProperties().Where(p => p.PropertyType.IsValueType || p.PropertyType == typeof(string)).Where(p => p.Name != "Entity" && p.Name != "PrimaryKey"))
            {
                GridColumn l_Column = new GridColumn { ID = p_Entity + "." + l_Property.Name, Bind = p_Entity + "." + l_Property.Name };
                l_Grid.Columns.Add(l_Column);
                l_Grid.State.Columns.Add(l_Column);
            }
            View l_View = new View { Name = p_Entity + " search" };
            l_View.Controls.Add(l_Grid);
            ShowView(l_View);
            return InitialLoad();
        }

        protected override Result InitialLoad()
        {
            return PerformSearch(m_Filter, false);
        }

        public Grid SearchGrid
        {
            get { return Views.SelectMany(v => v.AllControls()).OfType<Grid>().FirstOrDefault(); }
        }

        /// <summary>Fills the grid with the rows of its table that match.</summary>
        protected virtual Result PerformSearch(DBOperativeCollection p_Wheres, bool p_Substitute)
        {
            Grid l_Grid = SearchGrid;
            if (l_Grid == null || l_Grid.Columns.Count == 0) return new Result(this, 7, ResultSeverity.Error, "No search grid");
            string l_Entity = Converter.CastToString(l_Grid.Columns[0].Bind).Split('.')[0];
            l_Grid.State.Rows.Clear();
            foreach (Component l_Row in Component.LoadAll(l_Entity, p_Wheres))
            {
                l_Grid.State.Rows.Add(new GridState.GridRow(l_Grid.State, l_Row.PrimaryKey, l_Row));
            }
            return l_Grid.State.Rows.Count == 0 ? Result.NoDataFound : Result.Success;
        }

        /// <summary>What the caller's handler gets for the picked row.</summary>
        protected virtual object[] PickResult(GridState p_State)
        {
            return new object[] { p_State };
        }

        internal object[] Pick(int p_Row)
        {
            GridState l_State = SearchGrid.State;
            GridState.GridRow l_Row = l_State.Rows[p_Row - 1];
            l_State.SelectedRows.Clear();
            l_State.SelectedRows.Add(l_Row);
            l_State.SelectedKey = l_Row.Key;
            return PickResult(l_State);
        }
    }
}

namespace Welririx.UI.Web
{
    using Welririx.Search;

    /// <summary>Does the browser's and the user's part: one session of open applets, the top one active.</summary>
    public class AppletHost
    {
        private readonly List<VisualApplet> m_Applets = new List<VisualApplet>();
        private readonly Dictionary<VisualApplet, int> m_Shown = new Dictionary<VisualApplet, int>();

        public List<string> Output { get; } = new List<string>();

        public VisualApplet Active
        {
            get { return m_Applets.LastOrDefault(); }
        }

        /// <summary>Opens an applet by moniker as the user's page; the arguments go to its InitView.</summary>
        public Result Open(string p_Moniker, params object[] p_Args)
        {
            m_Applets.Clear();
            Result l_Result = Start(p_Moniker, null, p_Args);
            Flush(l_Result);
            return l_Result;
        }

        internal Result OpenChild(string p_Moniker, EventDelegate p_Callback, object[] p_Args)
        {
            return Start(p_Moniker, p_Callback, p_Args);
        }

        /// <summary>A plain search over a table; the pick fills the source control with the field of its Bind, then goes to the callback.</summary>
        internal Result OpenSearch(string p_Entity, EventDelegate p_Callback, string p_SourceId, string p_Field)
        {
            SearchApplet l_Search = new SearchApplet { Host = this, Callback = p_Callback, SourceId = p_SourceId, SourceField = p_Field };
            m_Applets.Add(l_Search);
            Output.Add("  search opened: " + p_Entity);
            return l_Search.InitSearch(p_Entity, null);
        }

        private Result Start(string p_Moniker, EventDelegate p_Callback, object[] p_Args)
        {
            Type l_Type = ServerApplication.FindType(t => t.FullName == p_Moniker && typeof(VisualApplet).IsAssignableFrom(t));
            if (l_Type == null) return new Result(this, 2, ResultSeverity.Error, "No applet " + p_Moniker);
            VisualApplet l_Applet = (VisualApplet)Activator.CreateInstance(l_Type);
            l_Applet.Host = this;
            l_Applet.Callback = p_Callback;
            m_Applets.Add(l_Applet);
            if (p_Callback != null) Output.Add("  applet opened: " + p_Moniker);
            Result l_Result = l_Applet.RunSetDefaultValues();
            MethodInfo l_InitView = l_Type.GetMethods().Where(m => m.Name == "InitView" && m.GetParameters().Length == p_Args.Length)
                .OrderBy(m => m.DeclaringType == l_Type ? 0 : 1).FirstOrDefault();
            if (l_InitView == null) return l_Result + new Result(this, 2, ResultSeverity.Error, "No InitView for " + p_Args.Length + " arguments");
            object[] l_Args = l_InitView.GetParameters().Select((p, i) => p_Args[i] == null || p.ParameterType.IsInstanceOfType(p_Args[i]) ? p_Args[i] : Component.ChangeType(p_Args[i], p.ParameterType)).ToArray();
            return l_Result + Invoke(l_Applet, l_InitView, l_Args);
        }

        /// <summary>Types a value into a control of the active applet (a grid column: the row being edited).</summary>
        public Result Set(string p_ControlId, string p_Value)
        {
            WelririxControl l_Control = Active.FindControl(p_ControlId);
            if (l_Control == null) return Report(new Result(this, 7, ResultSeverity.Error, "No control " + p_ControlId));
            l_Control.ValidationMessage = null;
            return Active.SetValue(l_Control, p_ControlId, p_Value);
        }

        public Result SelectNode(string p_NodeId)
        {
            Tree l_Tree = Active.TopView.AllControls().OfType<Tree>().FirstOrDefault();
            if (l_Tree == null) return Report(new Result(this, 7, ResultSeverity.Error, "No tree"));
            if (l_Tree.RootNode.Find(p_NodeId) == null) return Report(new Result(this, 7, ResultSeverity.Error, "The tree shows no node " + p_NodeId));
            l_Tree.Selection.ActionNodeId = p_NodeId;
            return Result.Success;
        }

        /// <summary>Posts a grid change: add (the row being edited plus the cells given), edit or delete a row by key, select a row.</summary>
        public Result Grid(string p_GridId, string p_Action, string p_Key, IDictionary<string, string> p_Cells)
        {
            Grid l_Grid = Active.FindControl(p_GridId) as Grid;
            if (l_Grid == null) return Report(new Result(this, 7, ResultSeverity.Error, "No grid " + p_GridId));
            GridState l_State = l_Grid.State;
            GridState.GridRow l_Row = l_State.Rows.FirstOrDefault(r => Converter.CastToString(r.Key) == p_Key);
            bool l_Allowed = p_Action == "add" ? l_Grid.CanAdd : p_Action == "edit" ? l_Grid.CanEdit : p_Action == "delete" ? l_Grid.CanDelete : true;
            if (!l_Allowed)
            {
                return Report(new Result(this, 7, ResultSeverity.Error, "The grid " + p_GridId + " does not allow " + p_Action));
            }
            if (p_Action != "add" && l_Row == null) return Report(new Result(this, 7, ResultSeverity.Error, "No row " + p_Key + " in " + p_GridId));
            if (p_Action == "delete")
            {
                l_State.DeletedKeys.Add(l_Row.Key);
                return Result.Success;
            }
            if (p_Action == "select")
            {
                l_State.SelectedRows.Clear();
                l_State.SelectedRows.Add(l_Row);
                l_State.SelectedKey = l_Row.Key;
                return Result.Success;
            }
            GridState.GridRow l_Posted = new GridState.GridRow(l_State, l_Row == null ? null : l_Row.Key, null);
            foreach (GridColumn l_Column in l_State.Columns)
            {
                object l_Value = l_Row == null ? null : l_Row.Cells[l_Column].Value;
                if (l_State.EditorRecord != null && l_State.EditorRecord.Cells.Names.Contains(l_Column.ID)) l_Value = l_State.EditorRecord.Cells[l_Column].Value;
                string l_Typed;
                if (p_Cells.TryGetValue(l_Column.ID, out l_Typed))
                {
                    l_Value = l_Typed;
                    l_Column.ValidationMessage = null;
                }
                l_Posted.Cells[l_Column].Value = l_Value;
            }
            (p_Action == "add" ? l_State.AddedRows : l_State.UpdatedRows).Add(l_Posted);
            return Result.Success;
        }

        /// <summary>Fires a handler of the active applet by name, as the browser does for an event of the source control.</summary>
        public Result Fire(string p_Handler, string p_SourceId, params object[] p_Args)
        {
            VisualApplet l_Applet = Active;
            l_Applet.VContext.SourceID = p_SourceId ?? NullDefault.StringDefault;
            MethodInfo l_Method = l_Applet.GetType().GetMethods().FirstOrDefault(m => m.Name == p_Handler && m.ReturnType == typeof(Result));
            if (l_Method == null) return Report(new Result(this, 2, ResultSeverity.Error, "No handler " + p_Handler));
            l_Applet.PostControlValues();
            ParameterInfo[] l_Parameters = l_Method.GetParameters();
            object[] l_Args = l_Parameters.Length == 1 && l_Parameters[0].ParameterType == typeof(object[]) ? new object[] { p_Args } : p_Args.Take(l_Parameters.Length).ToArray();
            Result l_Result = Invoke(l_Applet, l_Method, l_Args);
            EndPost(l_Applet);
            Flush(l_Result);
            return l_Result;
        }

        /// <summary>Picks a row (from 1) of the open search: it closes and the caller's handler gets the pick.</summary>
        public Result Pick(int p_Row)
        {
            SearchApplet l_Search = Active as SearchApplet;
            if (l_Search == null || l_Search.SearchGrid == null || p_Row < 1 || p_Row > l_Search.SearchGrid.State.Rows.Count)
            {
                return Report(new Result(this, 7, ResultSeverity.Error, "No such row to pick"));
            }
            object[] l_Picked = l_Search.Pick(p_Row);
            Result l_Result = Result.Success;
            if (l_Search.Callback != null || l_Search.SourceId != null)
            {
                m_Applets.Remove(l_Search);
                l_Search.RunCleanUpStateSettings();
                Output.Add("  applet closed with the pick");
                VisualApplet l_Parent = Active;
                if (l_Search.SourceId != null)
                {
                    l_Result += Set(l_Search.SourceId, Converter.CastToString(l_Search.SearchGrid.State.SelectedRows[0].Source.ValueAt(l_Search.SourceField)));
                }
                l_Parent.PostControlValues();
                // a control that the pick fills loses its message, unless the callback sets one again
                int l_Commands = l_Parent.Page.Commands.Count;
                Dictionary<WelririxControl, string> l_Messaged = l_Parent.TopView.AllControls().Where(c => c.ValidationMessage != null)
                    .ToDictionary(c => c, c => Converter.CastToString(l_Parent.ValueOf(c)));
                if (l_Search.Callback != null) l_Result += Invoke(l_Parent, l_Search.Callback.Method, new object[] { l_Picked });
                List<string> l_SetAgain = l_Parent.Page.Commands.Skip(l_Commands).OfType<CmdSetValidationMsg>().Select(c => c.ControlId).ToList();
                foreach (var l_Entry in l_Messaged.Where(e => !l_SetAgain.Contains(e.Key.ID) && Converter.CastToString(l_Parent.ValueOf(e.Key)) != e.Value))
                {
                    l_Entry.Key.ValidationMessage = null;
                }
                EndPost(l_Parent);
            }
            else
            {
                Output.Add("  picked: " + Converter.CastToString(l_Search.SearchGrid.State.SelectedKey));
            }
            Flush(l_Result);
            return l_Result;
        }

        /// <summary>Closes the open search or lookup without a pick.</summary>
        public Result Cancel()
        {
            if (m_Applets.Count < 2) return Report(new Result(this, 7, ResultSeverity.Error, "No search to close"));
            VisualApplet l_Child = Active;
            m_Applets.Remove(l_Child);
            l_Child.RunCleanUpStateSettings();
            Output.Add("  applet closed");
            return Result.Success;
        }

        private static Result Invoke(VisualApplet p_Applet, MethodInfo p_Method, object[] p_Args)
        {
            try
            {
                return (Result)p_Method.Invoke(p_Applet, p_Args) ?? Result.Success;
            }
            catch (TargetInvocationException e)
            {
                return new Result(p_Applet, 8, ResultSeverity.Error, e.InnerException.GetType().Name + ": " + e.InnerException.Message, e.InnerException);
            }
        }

        private static void EndPost(VisualApplet p_Applet)
        {
            foreach (Grid l_Grid in p_Applet.Views.SelectMany(v => v.AllControls()).OfType<Grid>()) l_Grid.State.EndPost();
            p_Applet.RefreshGrids();
        }

        private Result Report(Result p_Result)
        {
            Flush(p_Result);
            return p_Result;
        }

        private void Flush(Result p_Result)
        {
            foreach (VisualApplet l_Applet in m_Applets.Concat(m_Shown.Keys).Distinct().ToList())
            {
                int l_Shown;
                m_Shown.TryGetValue(l_Applet, out l_Shown);
                foreach (Command l_Command in l_Applet.Page.Commands.Skip(l_Shown)) Output.Add("  " + l_Command.Describe());
                m_Shown[l_Applet] = l_Applet.Page.Commands.Count;
            }
            if (Active != null) Active.RefreshGrids();
            if (Active is SearchApplet && ((SearchApplet)Active).SearchGrid != null) Output.AddRange(Rows(((SearchApplet)Active).SearchGrid));
            Output.Add("  result: " + p_Result);
        }

        /// <summary>The page of the active applet: its tree, the values of its controls, the rows of its grids.</summary>
        public IEnumerable<string> Show()
        {
            VisualApplet l_Applet = Active;
            if (l_Applet == null || l_Applet.TopView == null) return new[] { "  (no page)" };
            l_Applet.RefreshGrids();
            List<string> l_Lines = new List<string> { "  page: " + l_Applet.TopView.Name + (l_Applet.TopView.Title == null ? "" : " \"" + l_Applet.TopView.Title + "\"") };
            foreach (WelririxControl l_Control in l_Applet.TopView.AllControls())
            {
                if (l_Control is Tree) l_Lines.AddRange(TreeLines(((Tree)l_Control).RootNode, "  "));
                else if (l_Control is Grid) l_Lines.AddRange(Rows((Grid)l_Control));
                else if (l_Control is EditBox || l_Control is DropDownBox || l_Control is CheckBox)
                {
                    l_Lines.Add("  " + l_Control.ID + " = " + l_Applet.ValueOf(l_Control) + (l_Control.Visible ? "" : " (hidden)") + (l_Control.Enabled ? "" : " (read-only)"));
                }
            }
            return l_Lines;
        }

        private static IEnumerable<string> TreeLines(TreeNodeWeb p_Node, string p_Indent)
        {
            foreach (TreeNodeWeb l_Child in p_Node.Children)
            {
                yield return p_Indent + l_Child;
                foreach (string l_Line in TreeLines(l_Child, p_Indent + "  ")) yield return l_Line;
            }
        }

        private static IEnumerable<string> Rows(Grid p_Grid)
        {
            List<GridColumn> l_Columns = p_Grid.Columns.Where(c => !c.HideAlways).ToList();
            yield return "  grid " + p_Grid.ID + (p_Grid.CanAdd ? "" : " (read-only)") + ": " + string.Join(" | ", l_Columns.Select(c => c.ID));
            int l_Number = 0;
            foreach (GridState.GridRow l_Row in p_Grid.State.Rows)
            {
                yield return "   " + ++l_Number + ". (key " + Converter.CastToString(l_Row.Key) + ") " + string.Join(" | ", l_Columns.Select(c => Converter.CastToString(l_Row.Cells[c].Value)));
            }
        }
    }
}
