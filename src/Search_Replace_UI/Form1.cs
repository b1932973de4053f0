/*
 * Turns button clicks into events and leaves the searching and relinking to handlers, which fill
 * the list through Items. Check empties the list, then raises Check with the text of both boxes.
 * Replace raises BeginReplace, then one Replace per listed entry in list order, then EndReplace.
 * Play raises Play only when an entry is selected.
 */
using System;
using System.Windows.Forms;

namespace Search_Replace_UI
{
    public delegate void CheckEventHandler(Form1 form, CheckOption option);
    public delegate void ItemEventHandler(Form1 form, ReplaceItem item);

    /// <summary>
    /// The search-and-replace window: a search box, a replace box, Check, Replace and Play, and the
    /// list of found items.
    /// </summary>
    public class Form1 : Form
    {
        public event CheckEventHandler Check;
        public event Action BeginReplace;
        public event Action EndReplace;
        public event ItemEventHandler Replace;
        public event ItemEventHandler Play;

        /// <summary>
        /// These Name values are the keys that Controls[...] lookups use, as the tests do, so
        /// renaming a control breaks those lookups.
        /// </summary>
        private TextBox searchBox = new TextBox { Name = "searchBox", Location = new System.Drawing.Point(10, 10), Width = 380 };
        private TextBox replaceBox = new TextBox { Name = "replaceBox", Location = new System.Drawing.Point(10, 40), Width = 380 };
        private ListBox list = new ListBox { Name = "list", Location = new System.Drawing.Point(10, 100), Size = new System.Drawing.Size(560, 250) };

        /// <summary>
        /// Exposed so a Check handler can add ReplaceItem entries; the Replace loop reads them back
        /// as ReplaceItem.
        /// </summary>
        public ListBox.ObjectCollection Items
        {
            get { return list.Items; }
        }

        public Form1()
        {
            Text = "Search and Replace";
            ClientSize = new System.Drawing.Size(580, 360);
            Controls.AddRange(new Control[] { searchBox, replaceBox, list });
            AddButton("Check", 400, 10, OnCheckClick);
            AddButton("Replace", 480, 10, OnReplaceClick);
            AddButton("Play", 400, 40, OnPlayClick);
        }

        private void AddButton(string text, int left, int top, EventHandler click)
        {
            // Name is set to the caption, so each button is found as Controls["Check"],
            // Controls["Replace"] or Controls["Play"].
            Button button = new Button { Name = text, Text = text, Location = new System.Drawing.Point(left, top) };
            button.Click += click;
            Controls.Add(button);
        }

        private void OnCheckClick(object sender, EventArgs e)
        {
            // The list is cleared before Check is raised, so results never mix with an earlier
            // check, and an empty result leaves the list empty.
            list.Items.Clear();
            Check?.Invoke(this, new CheckOption { Search = searchBox.Text, Replace = replaceBox.Text });
        }

        private void OnReplaceClick(object sender, EventArgs e)
        {
            BeginReplace?.Invoke();
            foreach (ReplaceItem item in list.Items)
            {
                Replace?.Invoke(this, item);
            }
            EndReplace?.Invoke();
        }

        private void OnPlayClick(object sender, EventArgs e)
        {
            ReplaceItem item = list.SelectedItem as ReplaceItem;
            if (item != null)
            {
                Play?.Invoke(this, item);
            }
        }
    }
}
