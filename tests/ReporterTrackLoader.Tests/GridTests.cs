/*
 * Checks that DragDropAbleDataGridView copies, cuts, pastes and drags whole unbound rows, tracing
 * each step on rows A to D; Names joins both cells of every row, so a row that lost a cell would
 * show in the result.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

public class GridTests
{
    static DragDropAbleDataGridView Grid(Form form)
    {
        DragDropAbleDataGridView grid = new DragDropAbleDataGridView();
        grid.Size = new Size(300, 200);
        // Without the new-row placeholder, row indices and Names cover only the four data rows.
        grid.AllowUserToAddRows = false;
        grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        grid.Columns.Add("name", "name");
        grid.Columns.Add("n", "n");
        foreach (string name in new[] { "A", "B", "C", "D" })
            grid.Rows.Add(name, name.ToLower());
        form.Controls.Add(grid);
        form.Show();
        Application.DoEvents();
        return grid;
    }

    static string Names(DataGridView grid)
    {
        string names = "";
        foreach (DataGridViewRow row in grid.Rows)
            names += row.Cells[0].Value + "" + row.Cells[1].Value;
        return names;
    }

    static void Select(DataGridView grid, int row, int current)
    {
        grid.CurrentCell = grid.Rows[current].Cells[0];
        grid.ClearSelection();
        grid.Rows[row].Selected = true;
    }

    [Fact]
    public void UnboundRowsAreCopiedCutAndDragged()
    {
        Ui.Run(() => {
            Form form = new Form();
            DragDropAbleDataGridView grid = Grid(form);
            Select(grid, 0, 0);
            grid.CopySelected(false);
            grid.CurrentCell = grid.Rows[2].Cells[0];
            // Paste puts the copy after the current row: A copied with C current gives A B C A D.
            grid.PasteSelected();
            Assert.Equal("AaBbCcAaDd", Names(grid));
            Select(grid, 1, 1);
            // Cutting B removes it, and pasting with D (now at index 4) current gives A C A D B.
            grid.CopySelected(true);
            grid.CurrentCell = grid.Rows[4].Cells[0];
            grid.PasteSelected();
            Assert.Equal("AaCcAaDdBb", Names(grid));

            Select(grid, 0, 0);
            Rectangle last = grid.GetRowDisplayRectangle(grid.Rows.Count - 1, false);
            // The drop point is in screen coordinates, 20 pixels below the last row, so the
            // selected A moves to the end.
            Point below = grid.PointToScreen(new Point(last.Left + 20, last.Bottom + 20));
            DragEventArgs drop = new DragEventArgs(new DataObject(grid.SelectedRows), 0, below.X, below.Y,
                                                   DragDropEffects.Move, DragDropEffects.Move);
            Ui.Call(grid, "OnDragDrop", drop);
            Assert.Equal("CcAaDdBbAa", Names(grid));
            form.Dispose();
            });
    }
}
