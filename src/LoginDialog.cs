/*
 * Keeps an editable lookup from Arabic names to English names, loaded from and saved to a binary
 * file. On Load the dictionary is filled from the file, its keys feed the Arabic box's
 * autocomplete, and the title shows the entry count. Add inserts a new pair, Save replaces the
 * English value of an existing key, and both mark the form changed. Choosing a known Arabic name
 * fills the English box. On closing with unsaved changes the user is asked, and unless Cancel is
 * chosen the whole dictionary is written back over the file.
 */
namespace StudentRecords
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using Functions;

public sealed class LoginDialog : Form
{
    /// <summary>
    /// Set by MarkChanged and not cleared in this class; it drives the title suffix and the save
    /// prompt on closing.
    /// </summary>
    private bool isChanged;
    /// <summary>
    /// Resolved in the Load handler; LoadEntries and SaveEntries both read it, so it must be set
    /// before either runs.
    /// </summary>
    private string filePath;
    private IContainer components;
    private GroupBox groupBox;
    private Button btnAdd;
    private TextBox txtEnglishName;
    private TextBox txtArabicName;
    private Button btnSave;
    private Label labelEnglishName;
    private Label labelArabicName;
    private ErrorProvider errorProvider;
    /// <summary>
    /// Mirrors the keys of entries: rebuilt in full on load, then extended one key at a time by
    /// Add.
    /// </summary>
    private readonly AutoCompleteStringCollection autoCompleteSource = new AutoCompleteStringCollection();
    /// <summary>
    /// Arabic name to English name; keys added through the Add button are trimmed, non-empty and
    /// unique.
    /// </summary>
    private readonly Dictionary<string, string> entries = new Dictionary<string, string>();

    public LoginDialog()
    {
        this.InitializeComponent();
    }

    private void UpdateTitle()
    {
        if (this.entries != null)
        {
            // For example, with 3 entries after a change, the title is the resolved prefix, then
            // "3", then the suffix.
            this.Text = StringTable.Resolve(42372) + this.entries.Count + (this.isChanged ? StringTable.Resolve(42466) : string.Empty);
        }
    }

    private void LoadEntries()
    {
        if (File.Exists(this.filePath))
        {
            // The file is a flat run of length-prefixed strings, alternating Arabic then English, as
            // written by SaveEntries.
            using (BinaryReader reader = new BinaryReader(File.Open(this.filePath, FileMode.Open)))
            {
                while (reader.BaseStream.Position < reader.BaseStream.Length)
                {
                    string arabicName = reader.ReadString();
                    if (reader.BaseStream.Position < reader.BaseStream.Length)
                    {
                        // A key with no following value at end of file is dropped. A duplicate key
                        // throws from Add, so the file must hold each Arabic name once.
                        this.entries.Add(arabicName, reader.ReadString());
                    }
                }
                reader.Close();
            }
            this.UpdateTitle();
        }
    }

    private void SaveEntries()
    {
        // FileMode.Create truncates or creates the file, so it then holds exactly the current
        // pairs, key before value as LoadEntries expects; an empty dictionary leaves an empty
        // file.
        using (BinaryWriter writer = new BinaryWriter(File.Open(this.filePath, FileMode.Create)))
        {
            foreach (KeyValuePair<string, string> pair in this.entries)
            {
                writer.Write(pair.Key);
                writer.Write(pair.Value);
            }
            writer.Close();
        }
    }

    /// <summary>
    /// Returns false only when newKey already belongs to a different entry; otherwise oldKey is
    /// removed (no effect if absent) and newKey added with value. When oldKey equals newKey, as
    /// Save passes them, the key stays and only its value is replaced, so the call returns true.
    /// </summary>
    private bool UpdateEntry(string oldKey, string newKey, string value)
    {
        if (this.entries.ContainsKey(newKey))
        {
            if (oldKey != newKey)
            {
                return false;
            }
        }
        this.entries.Remove(oldKey);
        this.entries.Add(newKey, value);
        return true;
    }

    /// <summary>
    /// Entries must load before the autocomplete list is rebuilt from their keys. If the file is
    /// missing nothing loads and the title keeps its designer text.
    /// </summary>
    private void LoginDialog_Load(object sender, EventArgs e)
    {
        this.filePath = StringTable.Resolve(42423);
        this.LoadEntries();
        this.txtArabicName.AutoCompleteSource = AutoCompleteSource.CustomSource;
        this.RefreshAutoComplete();
        this.txtArabicName.AutoCompleteCustomSource = this.autoCompleteSource;
        MainFunctions.ChangeInputLanguage(Language.English);
    }

    private void RefreshAutoComplete()
    {
        this.autoCompleteSource.Clear();
        foreach (string arabicName in this.entries.Keys)
        {
            this.autoCompleteSource.Add(arabicName);
        }
    }

    private void MarkChanged()
    {
        if (!this.isChanged)
        {
            // The suffix is appended once, on the first change; UpdateTitle then writes Text anew
            // with the count, keeping the suffix while there are unsaved changes.
            this.Text = this.Text + StringTable.Resolve(42466);
        }
        this.isChanged = true;
        this.UpdateTitle();
    }

    /// <summary>
    /// Checks stop at the first failure: empty Arabic name, unknown Arabic name, then empty English
    /// name; clearing the error provider first means only that one error shows.
    /// </summary>
    private void btnSave_Click(object sender, EventArgs e)
    {
        string arabicName = this.txtArabicName.Text.Trim();
        string englishName = this.txtEnglishName.Text.Trim();
        this.errorProvider.Clear();
        if (string.IsNullOrEmpty(arabicName))
        {
            this.errorProvider.SetError(this.txtArabicName, StringTable.Resolve(13739));
            this.txtArabicName.Focus();
        }
        else if (!this.entries.ContainsKey(arabicName))
        {
            this.errorProvider.SetError(this.txtArabicName, StringTable.Resolve(42469));
            this.txtArabicName.Focus();
        }
        else if (string.IsNullOrEmpty(englishName))
        {
            this.errorProvider.SetError(this.txtEnglishName, StringTable.Resolve(13739));
            this.txtEnglishName.Focus();
        }
        else if (this.UpdateEntry(arabicName, arabicName, englishName))
        {
            this.MarkChanged();
        }
    }

    /// <summary>
    /// Enter looks up the trimmed Arabic text; an unknown name leaves the English box as it is.
    /// </summary>
    private void txtArabicName_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Enter)
        {
            string key = this.txtArabicName.Text.Trim();
            if (this.entries.ContainsKey(key))
            {
                this.txtEnglishName.Text = this.entries[key];
            }
        }
    }

    /// <summary>
    /// Entering and leaving the English box both switch the input language to English.
    /// </summary>
    private void txtEnglishName_Enter(object sender, EventArgs e)
    {
        MainFunctions.ChangeInputLanguage(Language.English);
    }

    private void txtEnglishName_Leave(object sender, EventArgs e)
    {
        MainFunctions.ChangeInputLanguage(Language.English);
    }

    /// <summary>
    /// Same checks as Save except that a known Arabic name is rejected, so Add only creates and
    /// Save only edits.
    /// </summary>
    private void btnAdd_Click(object sender, EventArgs e)
    {
        string arabicName = this.txtArabicName.Text.Trim();
        string englishName = this.txtEnglishName.Text.Trim();
        this.errorProvider.Clear();
        if (string.IsNullOrEmpty(arabicName))
        {
            this.errorProvider.SetError(this.txtArabicName, StringTable.Resolve(13739));
            this.txtArabicName.Focus();
        }
        else if (this.entries.ContainsKey(arabicName))
        {
            this.errorProvider.SetError(this.txtArabicName, StringTable.Resolve(42500));
            this.txtArabicName.Focus();
        }
        else if (string.IsNullOrEmpty(englishName))
        {
            this.errorProvider.SetError(this.txtEnglishName, StringTable.Resolve(13739));
            this.txtEnglishName.Focus();
        }
        else
        {
            this.entries.Add(arabicName, englishName);
            this.autoCompleteSource.Add(arabicName);
            this.MarkChanged();
        }
    }

    /// <summary>
    /// Looks up the text as typed, without trimming, so a name with surrounding spaces does not
    /// match here.
    /// </summary>
    private void txtArabicName_Leave(object sender, EventArgs e)
    {
        if (this.entries.ContainsKey(this.txtArabicName.Text))
        {
            this.txtEnglishName.Text = this.entries[this.txtArabicName.Text];
        }
    }

    /// <summary>
    /// Prompts only after a change; any answer but Cancel saves. The close goes ahead either way,
    /// since e.Cancel is not set.
    /// </summary>
    private void LoginDialog_FormClosing(object sender, FormClosingEventArgs e)
    {
        if (this.isChanged && (MessageBox.Show(StringTable.Resolve(42565), StringTable.Resolve(9495), MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) != DialogResult.Cancel))
        {
            this.SaveEntries();
        }
    }

protected override void Dispose(bool disposing)
{
    if (disposing && (this.components != null))
    {
        this.components.Dispose();
    }
    base.Dispose(disposing);
}

    /// <summary>
    /// Builds the controls inside the group box, lays the form out right-to-left, and attaches
    /// every handler, including Load and FormClosing. Tab order runs Save, Arabic box, English box,
    /// then Add.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new Container();
        this.groupBox = new GroupBox();
        this.labelEnglishName = new Label();
        this.labelArabicName = new Label();
        this.btnAdd = new Button();
        this.txtEnglishName = new TextBox();
        this.txtArabicName = new TextBox();
        this.btnSave = new Button();
        this.errorProvider = new ErrorProvider(this.components);
        this.groupBox.SuspendLayout();
        ((ISupportInitialize)this.errorProvider).BeginInit();
        base.SuspendLayout();
        this.groupBox.Controls.Add(this.labelEnglishName);
        this.groupBox.Controls.Add(this.labelArabicName);
        this.groupBox.Controls.Add(this.btnAdd);
        this.groupBox.Controls.Add(this.txtEnglishName);
        this.groupBox.Controls.Add(this.txtArabicName);
        this.groupBox.Controls.Add(this.btnSave);
        this.groupBox.Location = new Point(12, 12);
        this.groupBox.Name = StringTable.Resolve(14351);
        this.groupBox.Size = new Size(180, 0x45);
        this.groupBox.TabIndex = 0;
        this.groupBox.TabStop = false;
        this.labelEnglishName.Location = new Point(6, 0x29);
        this.labelEnglishName.Name = StringTable.Resolve(15353);
        this.labelEnglishName.Size = new Size(100, 0x17);
        this.labelEnglishName.TabIndex = 5;
        this.labelEnglishName.Text = StringTable.Resolve(42668);
        this.labelEnglishName.TextAlign = ContentAlignment.MiddleRight;
        this.labelArabicName.Location = new Point(0x73, 0x29);
        this.labelArabicName.Name = StringTable.Resolve(14574);
        this.labelArabicName.Size = new Size(0x67, 0x17);
        this.labelArabicName.TabIndex = 4;
        this.labelArabicName.Text = StringTable.Resolve(42687);
        this.labelArabicName.TextAlign = ContentAlignment.MiddleRight;
        this.btnAdd.Location = new Point(0x5f, 0x13);
        this.btnAdd.Name = StringTable.Resolve(14534);
        this.btnAdd.Size = new Size(0x3f, 0x17);
        this.btnAdd.TabIndex = 3;
        this.btnAdd.Text = StringTable.Resolve(42716);
        this.btnAdd.UseVisualStyleBackColor = true;
        this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
        this.txtEnglishName.Location = new Point(6, 0x25);
        this.txtEnglishName.Name = StringTable.Resolve(14747);
        this.txtEnglishName.Size = new Size(0x67, 0x13);
        this.txtEnglishName.TabIndex = 2;
        this.txtEnglishName.TextAlign = HorizontalAlignment.Right;
        this.txtEnglishName.Enter += new EventHandler(this.txtEnglishName_Enter);
        this.txtEnglishName.Leave += new EventHandler(this.txtEnglishName_Leave);
        this.txtArabicName.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
        this.txtArabicName.Location = new Point(0xa8, 0x25);
        this.txtArabicName.Name = StringTable.Resolve(14764);
        this.txtArabicName.Size = new Size(100, 0x13);
        this.txtArabicName.TabIndex = 1;
        this.txtArabicName.KeyDown += new KeyEventHandler(this.txtArabicName_KeyDown);
        this.txtArabicName.Leave += new EventHandler(this.txtArabicName_Leave);
        this.btnSave.Location = new Point(0x9b, 0x13);
        this.btnSave.Name = StringTable.Resolve(14781);
        this.btnSave.Size = new Size(0x4f, 0x17);
        this.btnSave.TabIndex = 0;
        this.btnSave.Text = StringTable.Resolve(42727);
        this.btnSave.UseVisualStyleBackColor = true;
        this.btnSave.Click += new EventHandler(this.btnSave_Click);
        this.errorProvider.ContainerControl = this;
        this.AutoScaleMode = AutoScaleMode.Inherit;
        base.ClientSize = new Size(0xd6, 100);
        base.Controls.Add(this.groupBox);
        this.Font = new Font(StringTable.Resolve(9686), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0xb2);
        base.FormBorderStyle = FormBorderStyle.FixedSingle;
        base.MaximizeBox = false;
        this.MinimizeBox = false;
        base.Name = StringTable.Resolve(42738);
        base.RightToLeft = RightToLeft.Yes;
        base.StartPosition = FormStartPosition.CenterParent;
        this.Text = StringTable.Resolve(42751);
        base.FormClosing += new FormClosingEventHandler(this.LoginDialog_FormClosing);
        base.Load += new EventHandler(this.LoginDialog_Load);
        this.groupBox.ResumeLayout(false);
        this.groupBox.PerformLayout();
        ((ISupportInitialize)this.errorProvider).EndInit();
        base.ResumeLayout(false);
    }
}
}
