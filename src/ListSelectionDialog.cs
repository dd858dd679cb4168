/*
 * Shows a fixed-size modal picker that lists the given items for single selection and preselects
 * the first one when there is any. OK, Enter, or a double-click on a selected item close it with
 * DialogResult.OK; Cancel or Escape close it with Cancel. Callers read the choice from the public
 * listBox after the dialog closes.
 */
using System;
using System.Windows.Forms;
using System.Collections;
public class ListSelectionDialog : Form
{
    public ListBox listBox;

    public ListSelectionDialog(string title, ArrayList items)
    {
        Text = title;
        Width = 500;
        Height = 600;

        FormBorderStyle = FormBorderStyle.FixedDialog;
        StartPosition = FormStartPosition.CenterScreen;
        MaximizeBox = false;
        MinimizeBox = false;

        listBox = new ListBox();
        listBox.Dock = DockStyle.Top;
        // The list fills the top 530 pixels, so the buttons at 534 sit just below it.
        listBox.Height = 530;
        listBox.SelectionMode = SelectionMode.One;
        listBox.Items.AddRange(items.ToArray());
        listBox.DoubleClick += OnListDoubleClick;

        // Setting index 0 on an empty list would throw, so an empty list starts with nothing
        // selected.
        if (items.Count > 0)
        {
            listBox.SelectedIndex = 0;
        }

        Button okButton = new Button();
        okButton.Text = "OK";
        okButton.Width = 80;
        okButton.Top = 534;
        okButton.Left = 315;
        okButton.DialogResult = DialogResult.OK;

        Button cancelButton = new Button();
        cancelButton.Text = "Cancel";
        cancelButton.Width = 80;
        cancelButton.Top = 534;
        cancelButton.Left = 400;
        cancelButton.DialogResult = DialogResult.Cancel;

        Controls.Add(listBox);
        Controls.Add(okButton);
        Controls.Add(cancelButton);

        AcceptButton = okButton;
        CancelButton = cancelButton;
    }

    private void OnListDoubleClick(object sender, EventArgs e)
    {
        // A double-click that leaves nothing selected keeps the dialog open.
        if (listBox.SelectedItem != null)
        {
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
