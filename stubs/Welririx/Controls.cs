// Stand-in for the Welririx platform's web controls: System.Web.UI controls that carry an ID, a
// binding (Bind) and the value shown; no HTML is rendered.
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.UI.Web.Controls
{
    /// <summary>Base of the page code-behinds.</summary>
    public class Page : System.Web.UI.UserControl
    {
    }

    public class WelririxControl : WebControl
    {
        /// <summary>"Alias.Property.Path" on a CompList component (a grid: the alias of a collection; a grid column: a path on the row).</summary>
        public string Bind { get; set; }

        /// <summary>The value set by the applet or typed by the user; null shows the bound property.</summary>
        public string Value { get; set; }

        /// <summary>The validation message the applet set on the control; it stands until the user types into it or a pick fills it.</summary>
        public string ValidationMessage { get; set; }
    }

    public class EditBox : WelririxControl { }
    public class DropDownBox : WelririxControl { }
    public class CheckBox : WelririxControl { }
    public class GroupArea : WelririxControl { }
    public class GroupBox : WelririxControl { }
    public class NavigationBar : WelririxControl { }
    public class TextTemplate : WelririxControl { }
    public class HTMLComments : WelririxControl { }
    public class Button : WelririxControl { }
    public class UserControlContainer : WelririxControl { }

    public class GridColumn : WelririxControl
    {
        public bool HideAlways { get; set; }
    }

    public class Grid : WelririxControl
    {
        public List<GridColumn> Columns { get; } = new List<GridColumn>();
        public bool CanEdit { get; set; } = true;
        public bool CanAdd { get; set; } = true;
        public bool CanDelete { get; set; } = true;
        public GridState State { get; } = new GridState();
    }

    public class Tree : WelririxControl
    {
        public TreeNodeWeb RootNode { get; } = new TreeNodeWeb("Root", "Root");
        public TreeSelectionState Selection { get; } = new TreeSelectionState();
    }

    /// <summary>What a grid posts: the rows added, updated, deleted or selected, and the row being edited.</summary>
    public class GridState
    {
        public const string EDITOR_RECORD = "_EDITOR_RECORD_";

        public class Cell
        {
            public object Value { get; set; }
        }

        public class GridRow
        {
            private readonly GridState m_Owner;
            private readonly Dictionary<string, Cell> m_Cells = new Dictionary<string, Cell>();

            public GridRow(GridState p_Owner, object p_Key, Component p_Source)
            {
                m_Owner = p_Owner;
                Key = p_Key;
                Source = p_Source;
                Cells = new CellCollection(this);
            }

            public object Key { get; set; }
            public Component Source { get; private set; }
            public CellCollection Cells { get; private set; }

            public class CellCollection
            {
                private readonly GridRow m_Row;

                internal CellCollection(GridRow p_Row)
                {
                    m_Row = p_Row;
                }

                /// <summary>A cell by column, column ID, column Bind or a path on the row's component.</summary>
                public Cell this[object p_Key]
                {
                    get
                    {
                        GridColumn l_Column = p_Key as GridColumn ?? m_Row.m_Owner.Columns[p_Key];
                        string l_Name = l_Column != null ? l_Column.ID : Converter.CastToString(p_Key);
                        Cell l_Cell;
                        if (m_Row.m_Cells.TryGetValue(l_Name, out l_Cell)) return l_Cell;
                        string l_Path = l_Column != null ? l_Column.Bind : l_Name;
                        m_Row.m_Cells[l_Name] = l_Cell = new Cell();
                        if (m_Row.Source != null && !string.IsNullOrEmpty(l_Path)) l_Cell.Value = m_Row.Source.ValueAt(l_Path);
                        return l_Cell;
                    }
                }

                public IEnumerable<string> Names
                {
                    get { return m_Row.m_Cells.Keys; }
                }
            }
        }

        public class GridRowCollection : List<GridRow>
        {
        }

        public class ColumnCollection : List<GridColumn>
        {
            public GridColumn this[object p_Key]
            {
                get
                {
                    string l_Name = Converter.CastToString(p_Key);
                    return this.FirstOrDefault(c => c.ID == l_Name) ?? this.FirstOrDefault(c => c.Bind == l_Name);
                }
            }
        }

        public ColumnCollection Columns { get; } = new ColumnCollection();
        public GridRowCollection Rows { get; } = new GridRowCollection();
        public GridRowCollection AddedRows { get; } = new GridRowCollection();
        public GridRowCollection UpdatedRows { get; } = new GridRowCollection();
        public GridRowCollection SelectedRows { get; } = new GridRowCollection();
        public List<object> DeletedKeys { get; } = new List<object>();
        public object SelectedKey { get; set; }
        public GridRow EditorRecord { get; private set; }

        public GridRow NewEditorRecord()
        {
            return EditorRecord = new GridRow(this, null, null);
        }

        public Result SetCellValue(string p_Record, GridColumn p_Column, object p_Value)
        {
            if (p_Column == null || p_Record != EDITOR_RECORD)
            {
                return new Result(this, 7, ResultSeverity.Error, "SetCellValue: no such column or record.");
            }
            (EditorRecord ?? NewEditorRecord()).Cells[p_Column].Value = p_Value;
            return Result.Success;
        }

        /// <summary>Rejects the posted changes: the grid shows its rows again.</summary>
        public Result Refresh(bool p_Reload)
        {
            return Result.Success;
        }

        public Result ClearData()
        {
            AddedRows.Clear();
            UpdatedRows.Clear();
            DeletedKeys.Clear();
            EditorRecord = null;
            return Result.Success;
        }

        public void EndPost()
        {
            if (AddedRows.Count + UpdatedRows.Count > 0) EditorRecord = null;
            AddedRows.Clear();
            UpdatedRows.Clear();
            DeletedKeys.Clear();
        }
    }
}
