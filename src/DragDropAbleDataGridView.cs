/*
 * Extends DataGridView so that users can reorder selected rows by dragging them, copy or cut rows
 * and paste them, and drop files onto the grid. A mouse press records a drag-start box and the row
 * under it. Moving outside that box starts DoDragDrop with SelectedRows. OnDragOver keeps the
 * hovered row in dragDropCurrentIndex, and OnCellPainting draws a red insertion line there.
 * OnDragDrop then moves the rows, directly in Rows when unbound or through a BindingSource over
 * DataSource when bound. CopySelected fills the buffer that PasteSelected reads; both return
 * without acting when DataSource is set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;

public class ErrorEventArgs:EventArgs
{
	/// <summary>
	/// Numeric error code carried by the event.
	/// </summary>
	public readonly long ErrNum;

	public ErrorEventArgs(long Err)
	{
		this.ErrNum = Err;
	}
}

public class DragDropAbleDataGridView:DataGridView
{
	/// <summary>
	/// References to the grid's own row objects, filled by CopySelected; a cut moves these same
	/// rows on paste, and a copy inserts clones of them.
	/// </summary>
	private List<DataGridViewRow> dataGridRowBuffer = new List<DataGridViewRow>();
	private BindingList<object> dataGridBuffer = new BindingList<object>();
	/// <summary>
	/// Set when a plain left press lands on an already selected row; the base press is held back
	/// until mouse up so that a drag carries the whole selection.
	/// </summary>
	private bool onCellMouseDownCanceled;
	private bool copyWithRemoving;
	/// <summary>
	/// Grid colour saved before the copy effect blacks it out, restored by the timer tick.
	/// </summary>
	private Color dataGridViewColor;
	private Timer dataGridViewEffectDelay;
	/// <summary>
	/// True once a file drop has entered the grid; OnDragOver then only tracks the hovered row.
	/// Each mouse press resets it.
	/// </summary>
	private bool dragAndDropToDataGridView = false;
	/// <summary>
	/// When false, file drops show DragDropEffects.None.
	/// </summary>
	public bool externDragDropAbility = true;
	/// <summary>
	/// Box of SystemInformation.DragSize centred on the press point; Rectangle.Empty means no drag
	/// may start from this press.
	/// </summary>
	private Rectangle DragDropRectangle;
	/// <summary>
	/// Row index of the drop marker: -1 means no marker, and Rows.Count means after the last row.
	/// </summary>
	private int dragDropCurrentIndex = -1;
	private int dragDropSourceIndex;
	/// <summary>
	/// Current row at the time of the press; the bound drop uses it to find the item that should
	/// keep the current cell.
	/// </summary>
	private DataGridViewRow currentRow;
	private bool controlKeyPressed;
	/// <summary>
	/// Selection saved before the base press changes it; OnMouseDown restores it and clears the
	/// array.
	/// </summary>
	private DataGridViewRow[] rowsToSelect;

	public DragDropAbleDataGridView()
	{
		AllowDrop = true;
	}

	protected override void OnCellDoubleClick(DataGridViewCellEventArgs e)
	{
		// A double click on a cell opens it for editing, while a double click on a header ends any
		// edit instead.
		if (e.ColumnIndex != -1 && e.RowIndex != -1)
		{
			try {
				BeginEdit(true);
			}
			catch {
			}
		}
		else {
			EndEdit();
		}
		base.OnCellDoubleClick(e);
	}

	protected override void OnCellClick(DataGridViewCellEventArgs e)
	{
		if (e.ColumnIndex == -1 || e.RowIndex == -1) {
			EndEdit();
		}
		base.OnCellClick(e);
	}

	protected override bool ProcessDialogKey(Keys keyData)
	{
		// Return commits the edit and is reported as handled, so the grid does not move to the
		// next row; ProcessDataGridViewKey below covers the same key on the grid-key path.
		if ((keyData & Keys.KeyCode) == Keys.Return)
		{
			EndEdit();
			return true;
		}
		return base.ProcessDialogKey(keyData);
	}

	protected override bool ProcessDataGridViewKey(KeyEventArgs e)
	{
		if (e.KeyCode == Keys.Return)
		{
			EndEdit();
			return true;
		}
		return base.ProcessDataGridViewKey(e);
	}

	/// <summary>
	/// A Ctrl chord does not start an edit, so that KeyDown handlers get it with no cell open.
	/// Mono asks KeyEntersEditMode of a text cell without regard to Ctrl and begins the edit here,
	/// before KeyDown is raised; BeginEdit below refuses it.
	/// </summary>
	protected override bool ProcessKeyEventArgs(ref Message m)
	{
		this.controlKeyPressed = (Control.ModifierKeys & Keys.Control) == Keys.Control;
		// The finally block clears the flag so BeginEdit calls made outside key processing are not
		// refused.
		try {
			return base.ProcessKeyEventArgs(ref m);
		}
		finally {
			this.controlKeyPressed = false;
		}
	}

	public override bool BeginEdit(bool selectAll)
	{
		if (this.controlKeyPressed)
		{
			return false;
		}
		return base.BeginEdit(selectAll);
	}

	protected override void OnCellMouseDown(DataGridViewCellMouseEventArgs e)
	{
		if (e.Button == MouseButtons.Left)
		{
			// ModifierKeys is compared for equality, so Ctrl+Shift together is handled like no
			// modifier.
			if (Control.ModifierKeys != Keys.Control && Control.ModifierKeys != Keys.Shift)
			{
				if (e.RowIndex != -1 && Rows[e.RowIndex].Selected)
				{
					this.onCellMouseDownCanceled = true;
					return;
				}
			}
			else {
				// With Ctrl or Shift, the base toggles the cell; the row then follows the cell,
				// and the rows of other selected cells are selected whole, so the selection stays
				// row-wise.
				base.OnCellMouseDown(e);
				if (e.RowIndex == -1 || e.ColumnIndex == -1)
				{
					return;
				}
				Rows[e.RowIndex].Selected = Rows[e.RowIndex].Cells[e.ColumnIndex].Selected;
				foreach (DataGridViewCell dataGridViewCell in SelectedCells)
				{
					if (dataGridViewCell.RowIndex != e.RowIndex && !Rows[dataGridViewCell.RowIndex].Selected)
					{
						Rows[dataGridViewCell.RowIndex].Selected = true;
					}
				}
				return;
			}
		}
		// A right press on an unselected row makes that row alone the selection, so a context
		// action applies to it.
		if (e.Button == MouseButtons.Right && e.RowIndex != -1 && !Rows[e.RowIndex].Selected)
		{
			ClearSelection();
			Rows[e.RowIndex].Selected = true;
		}
		// Mono selects the pressed cell alone after this, for any button; OnMouseDown selects
		// these rows again.
		if (e.Button == MouseButtons.Right && e.RowIndex != -1)
		{
			this.rowsToSelect = new DataGridViewRow[SelectedRows.Count];
			SelectedRows.CopyTo(this.rowsToSelect, 0);
		}
		base.OnCellMouseDown(e);
	}

	protected override void OnCellMouseUp(DataGridViewCellMouseEventArgs e)
	{
		if (e.Button != MouseButtons.Left)
		{
			base.OnCellMouseUp(e);
			return;
		}
		// Replays the deferred press at release, so a click on a selected row with no drag still
		// selects it normally.
		if (this.onCellMouseDownCanceled)
		{
			this.onCellMouseDownCanceled = false;
			base.OnCellMouseDown(e);
		}
		base.OnCellMouseUp(e);
	}

	public void CopySelected(bool copyWithRemoving)
	{
		if (DataSource != null)
		{
			return;
		}
		if (SelectedRows.Count == 0)
		{
			return;
		}
		// Buffers the rows themselves; copyWithRemoving decides at paste time whether they are
		// moved or cloned.
		dataGridRowBuffer.Clear();
		foreach (DataGridViewRow dataGridViewRow in SelectedRows)
		{
			dataGridRowBuffer.Add(dataGridViewRow);
		}
		this.copyWithRemoving = copyWithRemoving;
		ShowCopyEffect();
	}

	/// <summary>
	/// Briefly blacks the grid lines and hides the border as feedback. The timer is created once
	/// and reused; while it runs the grid colour is already black, and the saved one is kept.
	/// </summary>
	public void ShowCopyEffect()
	{
		if (this.dataGridViewEffectDelay == null || !this.dataGridViewEffectDelay.Enabled)
		{
			this.dataGridViewColor = GridColor;
		}
		GridColor = Color.Black;
		BorderStyle = BorderStyle.None;
		if (this.dataGridViewEffectDelay == null)
		{
			this.dataGridViewEffectDelay = new Timer();
			this.dataGridViewEffectDelay.Interval = 200;
			this.dataGridViewEffectDelay.Tick += this.dataGridViewEffectDelay_Tick;
		}
		this.dataGridViewEffectDelay.Start();
	}

	/// <summary>
	/// Restores the saved grid colour and always sets a FixedSingle border, whatever border the
	/// grid had before.
	/// </summary>
	private void dataGridViewEffectDelay_Tick(object sender, EventArgs e)
	{
		((Timer)sender).Stop();
		GridColor = this.dataGridViewColor;
		BorderStyle = BorderStyle.FixedSingle;
	}

	public void PasteSelected()
	{
		if (DataSource != null)
		{
			return;
		}
		if (dataGridRowBuffer.Count == 0)
		{
			return;
		}
		// Pastes after the current row, or at the end when there is none.
		int insertIndex = Rows.Count;
		if (CurrentRow != null)
		{
			insertIndex = CurrentRow.Index + 1;
		}
		if (this.copyWithRemoving)
		{
			// Cleared so that a second paste of the same buffer inserts clones instead of moving
			// the rows again.
			this.copyWithRemoving = false;
			// The cut rows leave their places first; each one above the insert point moves it up.
			foreach (DataGridViewRow dataGridViewRow in this.dataGridRowBuffer)
			{
				// Example: six rows, current row 4 gives insertIndex 5; cutting rows 1 and 2
				// lowers it to 3, which is just after the old row 4 in the remaining rows 0, 3, 4,
				// 5.
				if (insertIndex > dataGridViewRow.Index)
				{
					insertIndex--;
				}
				Rows.Remove(dataGridViewRow);
			}
			foreach (DataGridViewRow row in this.dataGridRowBuffer)
			{
				// Every row is inserted at the same index, so the last buffered row ends up first.
				Rows.Insert(insertIndex, row);
			}
		}
		else {
			foreach (DataGridViewRow dataGridViewRow in this.dataGridRowBuffer)
			{
				Rows.Insert(insertIndex, (DataGridViewRow)dataGridViewRow.Clone());
			}
		}
	}

	protected override void OnDragEnter(DragEventArgs e)
	{
		// Only file drops are handled here; other data is left to the base.
		if (e.Data.GetDataPresent(DataFormats.FileDrop, false))
		{
			this.dragAndDropToDataGridView = true;
			if (!this.externDragDropAbility)
			{
				e.Effect = DragDropEffects.None;
			}
			else {
				e.Effect = DragDropEffects.Copy;
			}
		}
		base.OnDragEnter(e);
	}

	protected override void OnMouseDown(MouseEventArgs e)
	{
		this.dragAndDropToDataGridView = false;
		if (AllowDrop)
		{
			// A press on a row arms a drag and records its source row and the current row.
			if (HitTest(e.X, e.Y).RowIndex > -1)
			{
				Size dragSize = SystemInformation.DragSize;
				this.DragDropRectangle = new Rectangle(new Point(e.X - dragSize.Width / 2, e.Y - dragSize.Height / 2), dragSize);
				this.dragDropSourceIndex = HitTest(e.X, e.Y).RowIndex;
				this.currentRow = CurrentRow;
			}
			else {
				this.DragDropRectangle = Rectangle.Empty;
			}
		}
		else {
			this.DragDropRectangle = Rectangle.Empty;
		}
		base.OnMouseDown(e);
		// Mono moves the current cell only on a press on a cell, so a press on a row header makes
		// its row current here, keeping the selection.
		DataGridView.HitTestInfo hitTestInfo = HitTest(e.X, e.Y);
		if (e.Button == MouseButtons.Left && hitTestInfo.Type == DataGridViewHitTestType.RowHeader && CurrentCell != null && CurrentCell.RowIndex != hitTestInfo.RowIndex)
		{
			this.rowsToSelect = new DataGridViewRow[SelectedRows.Count];
			SelectedRows.CopyTo(this.rowsToSelect, 0);
			CurrentCell = Rows[hitTestInfo.RowIndex].Cells[CurrentCell.ColumnIndex];
		}
		// Restores a selection saved either by a right press in OnCellMouseDown or by the
		// row-header step above.
		if (this.rowsToSelect != null)
		{
			ClearSelection();
			foreach (DataGridViewRow dataGridViewRow in this.rowsToSelect)
			{
				dataGridViewRow.Selected = true;
			}
			this.rowsToSelect = null;
		}
	}

	protected override void OnMouseMove(MouseEventArgs e)
	{
		// A drag starts once the left button moves outside the drag-start box; EndEdit commits any
		// open cell first.
		if (AllowDrop && (e.Button & MouseButtons.Left) == MouseButtons.Left && this.DragDropRectangle != Rectangle.Empty && !this.DragDropRectangle.Contains(e.X, e.Y))
		{
			EndEdit();
			DoDragDrop(SelectedRows, DragDropEffects.Move);
		}
		base.OnMouseMove(e);
	}

	protected override void OnDragOver(DragEventArgs e)
	{
		if (!this.dragAndDropToDataGridView)
		{
			if (AllowDrop)
			{
				Point point = PointToClient(new Point(e.X, e.Y));
				DataGridView.HitTestInfo hitTestInfo = HitTest(point.X, point.Y);
				int targetIndex = hitTestInfo.RowIndex;
				// Below the last row, the target becomes Rows.Count; over the column header, no
				// drop is allowed.
				if (targetIndex == -1)
				{
					if (hitTestInfo.Type == DataGridViewHitTestType.ColumnHeader)
					{
						e.Effect = DragDropEffects.None;
						return;
					}
					targetIndex = Rows.Count;
				}
				e.Effect = DragDropEffects.Move;
				// Widens any partly selected rows to whole rows, so the drop moves full rows.
				foreach (DataGridViewCell dataGridViewCell in SelectedCells)
				{
					if (!Rows[dataGridViewCell.RowIndex].Selected)
					{
						Rows[dataGridViewCell.RowIndex].Selected = true;
					}
				}
				// Invalidates only when the target changes, so the marker is repainted only when
				// it moves.
				if (this.dragDropCurrentIndex != targetIndex)
				{
					this.dragDropCurrentIndex = targetIndex;
					Invalidate();
				}
			}
		}
		else {
			Point point = PointToClient(new Point(e.X, e.Y));
			DataGridView.HitTestInfo hitTestInfo = HitTest(point.X, point.Y);
			int targetIndex = hitTestInfo.RowIndex;
			if (this.dragDropCurrentIndex != targetIndex)
			{
				this.dragDropCurrentIndex = targetIndex;
				Invalidate();
			}
		}
		base.OnDragOver(e);
	}

	protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
	{
		if (this.dragDropCurrentIndex > -1)
		{
			// The marker runs along the top edge of the target row's cells.
			if (e.RowIndex == this.dragDropCurrentIndex && this.dragDropCurrentIndex < RowCount)
			{
				using (Pen pen = new Pen(Color.Red, 3f))
				{
					e.Graphics.DrawLine(pen, e.CellBounds.Left, e.CellBounds.Top - 1, e.CellBounds.Right, e.CellBounds.Top - 1);
				}
			}
			else if (this.dragDropCurrentIndex >= RowCount)
			{
				// For a target past the last row, the line is drawn along the bottom edge of each
				// cell painted.
				using (Pen pen = new Pen(Color.Red, 3f))
				{
					e.Graphics.DrawLine(pen, e.CellBounds.Left, e.CellBounds.Bottom - 1, e.CellBounds.Right, e.CellBounds.Bottom - 1);
				}
			}
		}
		base.OnCellPainting(e);
	}

	protected override void OnDragDrop(DragEventArgs e)
	{
		// Clears the marker before any row moves.
		this.dragDropCurrentIndex = -1;
		Point point = PointToClient(new Point(e.X, e.Y));
		DataGridView.HitTestInfo hitTestInfo = HitTest(point.X, point.Y);
		int targetIndex = hitTestInfo.RowIndex;
		// A drop below the rows targets the end, while a drop on the column header keeps -1.
		if (targetIndex == -1 && hitTestInfo.Type != DataGridViewHitTestType.ColumnHeader)
		{
			targetIndex = Rows.Count;
		}
		// Moves rows only for an internal Move drag with a selection and more than one row.
		if (!e.Data.GetDataPresent(DataFormats.FileDrop, false) && e.Effect == DragDropEffects.Move && SelectedRows.Count != 0 && Rows.Count > 1)
		{
			if (DataSource == null)
			{
				// Example: rows 0 to 4, dragging row 1 onto row 4 lowers the target to 3, giving
				// 0, 2, 3, 1, 4, so the row lands above the hovered row where the marker was.
				foreach (DataGridViewRow dataGridViewRow in SelectedRows)
				{
					// As in the bound branch below, a removal above the target shifts it up.
					if (targetIndex > dataGridViewRow.Index)
					{
						targetIndex--;
					}
					Rows.Remove(dataGridViewRow);
					Rows.Insert(targetIndex, dataGridViewRow);
				}
			}
			else {
				object currentItem = null;
				BindingSource movedItems = new BindingSource();
				BindingSource itemsBindingSource = new BindingSource();
				itemsBindingSource.DataSource = DataSource;
				// Each selected item is taken out of the bound list by its row index and
				// collected, and the item of the row that was current at press time is noted.
				foreach (DataGridViewRow dataGridViewRow in SelectedRows)
				{
					if (targetIndex > dataGridViewRow.Index)
					{
						targetIndex--;
					}
					object item = itemsBindingSource[dataGridViewRow.Index];
					movedItems.Add(item);
					if (Rows[dataGridViewRow.Index] == this.currentRow)
					{
						currentItem = item;
					}
					itemsBindingSource.RemoveAt(dataGridViewRow.Index);
				}
				// A column-header target (-1) and any target past the end both append to the end
				// of the list.
				if (targetIndex < 0)
				{
					targetIndex = itemsBindingSource.Count;
				}
				else if (targetIndex >= itemsBindingSource.Count)
				{
					targetIndex = itemsBindingSource.Count;
				}
				bool currentItemMoved = false;
				// Items are inserted one by one at the same index; the current cell follows the
				// item that was current, or else moves to the target row, and CancelEdit drops any
				// edit the move opened.
				foreach (object item in movedItems)
				{
					itemsBindingSource.Insert(targetIndex, item);
					if (item == currentItem)
					{
						if (CurrentCell != null)
						{
							CurrentCell = this[CurrentCell.ColumnIndex, targetIndex];
							CancelEdit();
						}
						currentItemMoved = true;
					}
				}
				if (!currentItemMoved && CurrentCell != null)
				{
					CurrentCell = this[CurrentCell.ColumnIndex, targetIndex];
					CancelEdit();
				}
				ClearSelection();
				// Selects the reinserted block, movedItems.Count rows starting at the target.
				for (int i = 0; i < movedItems.Count; i++)
				{
					Rows[targetIndex++].Selected = true;
				}
				movedItems.Clear();
				DataSource = DataSource;
			}
		}
		base.OnDragDrop(e);
	}
}
