/*
 * Shows and saves one set of school details held on AppDatabase.Startup: name, logo, city,
 * country, principal, footer, a header choice and a layout choice. The constructor builds the
 * controls and sets the city and country captions. The Load handler then copies the current
 * Startup values into the controls and picks the header index and the layout radio button.
 * Switching the default layout button swaps those two captions through UpdateLocationLabels. Save
 * trims and checks the six text fields, joins them with resolved SQL fragments into the shared
 * Startup.Query.Cmd, runs it, reports success, calls LoadSchoolInfo and closes the form.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Functions;

namespace StudentRecords
{
	/// <summary>
	/// The form owns every control it creates, and all of them except the group box sit inside
	/// mainGroupBox. Text, sizes, positions and flags come from StringTable.Resolve and Numbers
	/// lookups rather than literals, so a layout change means changing the looked-up values, not
	/// this class.
	/// </summary>
	public  sealed class RecordEditorForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Only Dispose reads this field, and only after a null check. No code in this class
		/// assigns it.
		/// </summary>
		private IContainer components;
		private System.Windows.Forms.Button closeButton;
		private System.Windows.Forms.Button saveButton;
		/// <summary>
		/// Holds the two items added in InitializeComponent. Its SelectedIndex is both what Load
		/// sets from ShowHeader and what Save writes out as text.
		/// </summary>
		private System.Windows.Forms.ComboBox headerComboBox;
		private System.Windows.Forms.TextBox principalTextBox;
		private System.Windows.Forms.TextBox logoTextBox;
		private System.Windows.Forms.TextBox schoolNameTextBox;
		private System.Windows.Forms.Label firstCaptionLabel;
		private System.Windows.Forms.Label secondCaptionLabel;
		private System.Windows.Forms.GroupBox mainGroupBox;
		private System.Windows.Forms.Label footerLabel;
		private System.Windows.Forms.TextBox footerTextBox;
		/// <summary>
		/// Its caption is set in the constructor and can be replaced later by UpdateLocationLabels,
		/// depending on which layout button is checked.
		/// </summary>
		private System.Windows.Forms.Label countryLabel;
		private System.Windows.Forms.TextBox countryTextBox;
		private System.Windows.Forms.Label cityLabel;
		private System.Windows.Forms.TextBox cityTextBox;
		/// <summary>
		/// Shares mainGroupBox with defaultLayoutRadioButton, so checking one of them unchecks the
		/// other. Only the default button has a CheckedChanged handler.
		/// </summary>
		private System.Windows.Forms.RadioButton alternateLayoutRadioButton;
		private System.Windows.Forms.RadioButton defaultLayoutRadioButton;
		public RecordEditorForm ()
		{
			// This call must come first, because every control field is still null until
			// InitializeComponent creates it.
			InitializeComponent();
			// InitializeComponent gives cityLabel and countryLabel no Text, so these captions come
			// from a lookup in MainFunctions.Labels. The keys are the same resolved strings that
			// UpdateLocationLabels assigns directly when the default layout is checked.
			cityLabel.Text = MainFunctions.Labels[StringTable.Resolve (79165)];
			countryLabel.Text = MainFunctions.Labels[StringTable.Resolve (79132)];
		}
		/// <summary>
		/// Chooses one of two caption pairs for the country and city labels, depending on which
		/// layout is checked. It runs from Load and from the default button's CheckedChanged. That
		/// event fires on both checking and unchecking, so the labels follow either transition.
		/// </summary>
		private void UpdateLocationLabels ()
		{
			if (defaultLayoutRadioButton.Checked) {
				countryLabel.Text = StringTable.Resolve (79132);
				cityLabel.Text = StringTable.Resolve (79165);
			} else {
				countryLabel.Text = StringTable.Resolve (79194);
				cityLabel.Text = StringTable.Resolve (79227);
			}
		}
		/// <summary>
		/// Doubles each single quote so a value stays inside a quoted SQL string literal. For
		/// example, it's becomes it''s. It does nothing else to the text, and a null value would
		/// throw.
		/// </summary>
		private static string EscapeSql (string value)
		{
			return value.Replace ("'", "''");
		}
		/// <summary>
		/// Runs when the form first loads, after the constructor, so all controls exist. It copies
		/// the current Startup values into the boxes as they are; trimming happens only on save.
		/// </summary>
		private void RecordEditorForm_Load (object sender, System.EventArgs e)
		{
			schoolNameTextBox.Text = AppDatabase.Startup.SchoolName;
			logoTextBox.Text = AppDatabase.Startup.SchoolLogo;
			countryTextBox.Text = AppDatabase.Startup.SchoolCountry;
			footerTextBox.Text = AppDatabase.Startup.SchoolFooter;
			principalTextBox.Text = AppDatabase.Startup.SchoolPrincipal;
			cityTextBox.Text = AppDatabase.Startup.SchoolCity;
			// Setting SelectedIndex works here because InitializeComponent has already added the
			// two combo items. An index outside the item range would throw
			// ArgumentOutOfRangeException.
			headerComboBox.SelectedIndex = (AppDatabase.Startup.ShowHeader ? Numbers.GetConstant (32725) : Numbers.GetConstant (32721));
			// The layout choice follows Startup.ShowLabels. Only one branch sets a button directly
			// and lets the radio group handle the other.
			if (AppDatabase.Startup.ShowLabels) {
				defaultLayoutRadioButton.Checked = Numbers.GetConstant (32729) != 0;
			} else {
				alternateLayoutRadioButton.Checked = Numbers.GetConstant (32733) != 0;
				// Called directly because the default button's CheckedChanged runs only if that
				// button actually changes state. Without this call, the captions could keep the
				// values the constructor gave them.
				UpdateLocationLabels ();
			}
		}
		/// <summary>
		/// Validates the form first, then builds and runs a single command. Nothing is written
		/// unless all six trimmed fields are non-empty.
		/// </summary>
		private void SaveButton_Click (object sender, System.EventArgs e)
		{
			// Trim makes a field holding only whitespace count as empty in the check below. It
			// also strips outer spaces from the values that are stored.
			string schoolName = schoolNameTextBox.Text.Trim ();
			string logo = logoTextBox.Text.Trim ();
			string country = countryTextBox.Text.Trim ();
			string footer = footerTextBox.Text.Trim ();
			string principal = principalTextBox.Text.Trim ();
			string city = cityTextBox.Text.Trim ();
			// If nothing is selected, SelectedIndex is -1, and the command text would then contain
			// "-1".
			var headerIndex = headerComboBox.SelectedIndex;
			// Formatting with the invariant culture keeps the number free of culture-specific
			// symbols. For example, index 1 becomes "1".
			var headerValue = headerIndex.ToString (CultureInfo.InvariantCulture);
			// This value is concatenated into the command unescaped, like headerValue; only the
			// six text fields pass through EscapeSql.
			var layoutValue = (defaultLayoutRadioButton.Checked ? Numbers.GetConstant (32741) : Numbers.GetConstant (32737));
			// Each comparison is against string.Empty after trimming, so one blank field is enough
			// to show the error and skip the database entirely.
			if ((schoolName == string.Empty || logo == string.Empty || country == string.Empty || footer == string.Empty || principal == string.Empty || city == string.Empty)) {
				AppDatabase.Startup.ShowError (StringTable.Resolve (79258));
			} else {
				try {
					// The branch is chosen by the city currently stored on Startup, not by the
					// text box. An empty or null stored city selects the first template.
					if (string.IsNullOrEmpty (AppDatabase.Startup.SchoolCity)) {
						// Joins the escaped values in a fixed order: name, city, country,
						// principal, logo and footer, separated by the same resolved fragment.
						// Then come headerValue, layoutValue and a closing fragment. The order
						// must match what the resolved fragments expect.
						AppDatabase.Startup.Query.Cmd.CommandText = (StringTable.Resolve (79301) + EscapeSql (schoolName) + StringTable.Resolve (24853) + EscapeSql (city) + StringTable.Resolve (24853) + EscapeSql (country) + StringTable.Resolve (24853) + EscapeSql (principal) + StringTable.Resolve (24853) + EscapeSql (logo) + StringTable.Resolve (24853) + EscapeSql (footer) + StringTable.Resolve (24860) + headerValue + StringTable.Resolve (24865) + layoutValue + StringTable.Resolve (1198));
					} else {
						// Uses a different resolved fragment before each value, in the same field
						// order as the other branch, and ends with its own closing fragment.
						AppDatabase.Startup.Query.Cmd.CommandText = (StringTable.Resolve (79364) + EscapeSql (schoolName) + StringTable.Resolve (79433) + EscapeSql (city) + StringTable.Resolve (79464) + EscapeSql (country) + StringTable.Resolve (79497) + EscapeSql (principal) + StringTable.Resolve (79530) + EscapeSql (logo) + StringTable.Resolve (79555) + EscapeSql (footer) + StringTable.Resolve (79586) + headerValue + StringTable.Resolve (79609) + layoutValue + StringTable.Resolve (1335));
					}
					// Uses the command object shared on Startup.Query. Its CommandText is
					// overwritten here, and any other text it held is lost.
					AppDatabase.Startup.Query.Cmd.ExecuteNonQuery ();
					// These three steps run only if ExecuteNonQuery did not throw. LoadSchoolInfo
					// runs before Close, after the write has finished.
					AppDatabase.Startup.ShowSuccess ();
					AppDatabase.Startup.LoadSchoolInfo ();
					Close ();
				} catch (Exception ex) {
					// Any exception, from building the text or from executing it, shows its
					// message in a box and leaves the form open with the user's input still there,
					// so Save can be pressed again.
					MessageBox.Show (ex.Message);
				}
			}
		}
		private void CloseButton_Click (object sender, System.EventArgs e)
		{
			// Closes without saving. Changes made in the boxes are discarded, and Startup is not
			// touched.
			Close ();
		}
		private void DefaultLayoutRadioButton_CheckedChanged (object sender, System.EventArgs e)
		{
			// Attached only to the default button in InitializeComponent. Checking the alternate
			// button still reaches this handler, because the default button is unchecked as a
			// result.
			UpdateLocationLabels ();
		}
		/// <summary>
		/// The usual dispose pattern: managed resources are released only when disposing is true,
		/// that is, when called from Dispose() rather than a finalizer, and the base form always
		/// runs last.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (disposing) {
				if (components != null)
					components.Dispose ();
			}
			base.Dispose (disposing);
		}
		/// <summary>
		/// Creates all seventeen controls, sets their properties from looked-up values, wires the
		/// event handlers and nests the controls. Layout is suspended on the group box and the form
		/// at the start and resumed at the end, so the many property changes do not trigger a
		/// layout pass each time.
		/// </summary>
		private void InitializeComponent ()
		{
			closeButton = new System.Windows.Forms.Button ();
			saveButton = new System.Windows.Forms.Button ();
			headerComboBox = new System.Windows.Forms.ComboBox ();
			principalTextBox = new System.Windows.Forms.TextBox ();
			logoTextBox = new System.Windows.Forms.TextBox ();
			schoolNameTextBox = new System.Windows.Forms.TextBox ();
			firstCaptionLabel = new System.Windows.Forms.Label ();
			secondCaptionLabel = new System.Windows.Forms.Label ();
			mainGroupBox = new System.Windows.Forms.GroupBox ();
			alternateLayoutRadioButton = new System.Windows.Forms.RadioButton ();
			defaultLayoutRadioButton = new System.Windows.Forms.RadioButton ();
			cityLabel = new System.Windows.Forms.Label ();
			cityTextBox = new System.Windows.Forms.TextBox ();
			countryLabel = new System.Windows.Forms.Label ();
			countryTextBox = new System.Windows.Forms.TextBox ();
			footerLabel = new System.Windows.Forms.Label ();
			footerTextBox = new System.Windows.Forms.TextBox ();
			mainGroupBox.SuspendLayout ();
			this.SuspendLayout();
			// The Font arguments are family name, size, style, unit and GDI character set. The
			// same resolved family name is used for every control font in this method.
			closeButton.Font = new System.Drawing.Font (StringTable.Resolve (9686), Numbers.GetFloat (32889), (System.Drawing.FontStyle)Numbers.GetConstant (32893), (System.Drawing.GraphicsUnit)Numbers.GetConstant (32897), ((byte)Numbers.GetConstant (32901)));
			closeButton.ForeColor = System.Drawing.Color.Black;
			closeButton.Location = new System.Drawing.Point (Numbers.GetConstant (32905), Numbers.GetConstant (32909));
			closeButton.Name = StringTable.Resolve (14534);
			closeButton.Size = new System.Drawing.Size (Numbers.GetConstant (32913), Numbers.GetConstant (32917));
			closeButton.TabIndex = Numbers.GetConstant (32921);
			closeButton.Text = StringTable.Resolve (56590);
			closeButton.UseVisualStyleBackColor = Numbers.GetConstant (32925) != 0;
			// Each button's click handler is attached once, here. The handlers work on the other
			// controls, which all exist by the time a click can happen.
			closeButton.Click += new System.EventHandler (CloseButton_Click);
			saveButton.Font = new System.Drawing.Font (StringTable.Resolve (9686), Numbers.GetFloat (32929), (System.Drawing.FontStyle)Numbers.GetConstant (32933), (System.Drawing.GraphicsUnit)Numbers.GetConstant (32937), ((byte)Numbers.GetConstant (32941)));
			saveButton.ForeColor = System.Drawing.Color.Black;
			saveButton.Location = new System.Drawing.Point (Numbers.GetConstant (32945), Numbers.GetConstant (32949));
			saveButton.Name = StringTable.Resolve (14781);
			saveButton.Size = new System.Drawing.Size (Numbers.GetConstant (32953), Numbers.GetConstant (32957));
			saveButton.TabIndex = Numbers.GetConstant (32961);
			saveButton.Text = StringTable.Resolve (79622);
			saveButton.UseVisualStyleBackColor = Numbers.GetConstant (32965) != 0;
			saveButton.Click += new System.EventHandler (SaveButton_Click);
			headerComboBox.DropDownStyle = (System.Windows.Forms.ComboBoxStyle)Numbers.GetConstant (32969);
			headerComboBox.Font = new System.Drawing.Font (StringTable.Resolve (9686), Numbers.GetFloat (32973), (System.Drawing.FontStyle)Numbers.GetConstant (32977), (System.Drawing.GraphicsUnit)Numbers.GetConstant (32981), ((byte)Numbers.GetConstant (32985)));
			headerComboBox.ForeColor = System.Drawing.Color.Black;
			headerComboBox.FormattingEnabled = Numbers.GetConstant (32989) != 0;
			// Exactly two items are added, so a valid SelectedIndex is 0 or 1. The Load and Save
			// handlers rely on this range.
			headerComboBox.Items.AddRange (new object[] {
				StringTable.Resolve (79635),
				StringTable.Resolve (79650)
			});
			headerComboBox.Location = new System.Drawing.Point (Numbers.GetConstant (33005), Numbers.GetConstant (33009));
			headerComboBox.Name = StringTable.Resolve (20610);
			headerComboBox.Size = new System.Drawing.Size (Numbers.GetConstant (33013), Numbers.GetConstant (33017));
			headerComboBox.TabIndex = Numbers.GetConstant (33021);
			principalTextBox.Font = new System.Drawing.Font (StringTable.Resolve (9686), Numbers.GetFloat (33025), (System.Drawing.FontStyle)Numbers.GetConstant (33029), (System.Drawing.GraphicsUnit)Numbers.GetConstant (33033), ((byte)Numbers.GetConstant (33037)));
			principalTextBox.ForeColor = System.Drawing.Color.Black;
			principalTextBox.Location = new System.Drawing.Point (Numbers.GetConstant (33041), Numbers.GetConstant (33045));
			// MaxLength caps how much the user can type. Text set in code, as in Load, is not cut
			// to this length.
			principalTextBox.MaxLength = Numbers.GetConstant (33049);
			principalTextBox.Name = StringTable.Resolve (79663);
			principalTextBox.Size = new System.Drawing.Size (Numbers.GetConstant (33053), Numbers.GetConstant (33057));
			principalTextBox.TabIndex = Numbers.GetConstant (33061);
			logoTextBox.Font = new System.Drawing.Font (StringTable.Resolve (9686), Numbers.GetFloat (33065), (System.Drawing.FontStyle)Numbers.GetConstant (33069), (System.Drawing.GraphicsUnit)Numbers.GetConstant (33073), ((byte)Numbers.GetConstant (33077)));
			logoTextBox.ForeColor = System.Drawing.Color.Black;
			logoTextBox.Location = new System.Drawing.Point (Numbers.GetConstant (33081), Numbers.GetConstant (33085));
			logoTextBox.MaxLength = Numbers.GetConstant (33089);
			logoTextBox.Name = StringTable.Resolve (14747);
			logoTextBox.Size = new System.Drawing.Size (Numbers.GetConstant (33093), Numbers.GetConstant (33097));
			logoTextBox.TabIndex = Numbers.GetConstant (33101);
			schoolNameTextBox.Font = new System.Drawing.Font (StringTable.Resolve (9686), Numbers.GetFloat (33105), (System.Drawing.FontStyle)Numbers.GetConstant (33109), (System.Drawing.GraphicsUnit)Numbers.GetConstant (33113), ((byte)Numbers.GetConstant (33117)));
			schoolNameTextBox.ForeColor = System.Drawing.Color.Black;
			schoolNameTextBox.Location = new System.Drawing.Point (Numbers.GetConstant (33121), Numbers.GetConstant (33125));
			schoolNameTextBox.MaxLength = Numbers.GetConstant (33129);
			schoolNameTextBox.Name = StringTable.Resolve (14764);
			schoolNameTextBox.Size = new System.Drawing.Size (Numbers.GetConstant (33133), Numbers.GetConstant (33137));
			schoolNameTextBox.TabIndex = Numbers.GetConstant (33141);
			firstCaptionLabel.BackColor = System.Drawing.Color.Transparent;
			firstCaptionLabel.Location = new System.Drawing.Point (Numbers.GetConstant (33145), Numbers.GetConstant (33149));
			firstCaptionLabel.Name = StringTable.Resolve (14574);
			firstCaptionLabel.Size = new System.Drawing.Size (Numbers.GetConstant (33153), Numbers.GetConstant (33157));
			firstCaptionLabel.TabIndex = Numbers.GetConstant (33161);
			firstCaptionLabel.Text = StringTable.Resolve (79680);
			firstCaptionLabel.TextAlign = (System.Drawing.ContentAlignment)Numbers.GetConstant (33165);
			secondCaptionLabel.BackColor = System.Drawing.Color.Transparent;
			secondCaptionLabel.Location = new System.Drawing.Point (Numbers.GetConstant (33169), Numbers.GetConstant (33173));
			secondCaptionLabel.Name = StringTable.Resolve (14665);
			secondCaptionLabel.Size = new System.Drawing.Size (Numbers.GetConstant (33177), Numbers.GetConstant (33181));
			secondCaptionLabel.TabIndex = Numbers.GetConstant (33185);
			secondCaptionLabel.Text = StringTable.Resolve (79707);
			secondCaptionLabel.TextAlign = (System.Drawing.ContentAlignment)Numbers.GetConstant (33189);
			mainGroupBox.BackColor = System.Drawing.SystemColors.Control;
			// The group box holds sixteen controls, so both radio buttons share one container and
			// behave as a single mutually exclusive group.
			mainGroupBox.Controls.Add (alternateLayoutRadioButton);
			mainGroupBox.Controls.Add (defaultLayoutRadioButton);
			mainGroupBox.Controls.Add (cityLabel);
			mainGroupBox.Controls.Add (cityTextBox);
			mainGroupBox.Controls.Add (countryLabel);
			mainGroupBox.Controls.Add (countryTextBox);
			mainGroupBox.Controls.Add (footerLabel);
			mainGroupBox.Controls.Add (footerTextBox);
			mainGroupBox.Controls.Add (secondCaptionLabel);
			mainGroupBox.Controls.Add (closeButton);
			mainGroupBox.Controls.Add (saveButton);
			mainGroupBox.Controls.Add (firstCaptionLabel);
			mainGroupBox.Controls.Add (headerComboBox);
			mainGroupBox.Controls.Add (principalTextBox);
			mainGroupBox.Controls.Add (logoTextBox);
			mainGroupBox.Controls.Add (schoolNameTextBox);
			mainGroupBox.Location = new System.Drawing.Point (Numbers.GetConstant (33193), Numbers.GetConstant (33197));
			mainGroupBox.Name = StringTable.Resolve (14351);
			mainGroupBox.Size = new System.Drawing.Size (Numbers.GetConstant (33201), Numbers.GetConstant (33205));
			mainGroupBox.TabIndex = Numbers.GetConstant (33209);
			mainGroupBox.TabStop = Numbers.GetConstant (33213) != 0;
			alternateLayoutRadioButton.Location = new System.Drawing.Point (Numbers.GetConstant (33217), Numbers.GetConstant (33221));
			alternateLayoutRadioButton.Name = StringTable.Resolve (14452);
			alternateLayoutRadioButton.Size = new System.Drawing.Size (Numbers.GetConstant (33225), Numbers.GetConstant (33229));
			alternateLayoutRadioButton.TabIndex = Numbers.GetConstant (33233);
			alternateLayoutRadioButton.TabStop = Numbers.GetConstant (33237) != 0;
			alternateLayoutRadioButton.Text = StringTable.Resolve (79738);
			alternateLayoutRadioButton.UseVisualStyleBackColor = Numbers.GetConstant (33241) != 0;
			defaultLayoutRadioButton.Location = new System.Drawing.Point (Numbers.GetConstant (33245), Numbers.GetConstant (33249));
			defaultLayoutRadioButton.Name = StringTable.Resolve (14477);
			defaultLayoutRadioButton.Size = new System.Drawing.Size (Numbers.GetConstant (33253), Numbers.GetConstant (33257));
			defaultLayoutRadioButton.TabIndex = Numbers.GetConstant (33261);
			defaultLayoutRadioButton.TabStop = Numbers.GetConstant (33265) != 0;
			defaultLayoutRadioButton.Text = StringTable.Resolve (79747);
			defaultLayoutRadioButton.UseVisualStyleBackColor = Numbers.GetConstant (33269) != 0;
			// This is the only CheckedChanged subscription in the form. The alternate button
			// relies on the radio group unchecking this one to refresh the captions.
			defaultLayoutRadioButton.CheckedChanged += new System.EventHandler (DefaultLayoutRadioButton_CheckedChanged);
			// cityLabel and countryLabel get no Text here. The constructor supplies it right after
			// this method returns.
			cityLabel.BackColor = System.Drawing.Color.Transparent;
			cityLabel.Location = new System.Drawing.Point (Numbers.GetConstant (33273), Numbers.GetConstant (33277));
			cityLabel.Name = StringTable.Resolve (32496);
			cityLabel.Size = new System.Drawing.Size (Numbers.GetConstant (33281), Numbers.GetConstant (33285));
			cityLabel.TabIndex = Numbers.GetConstant (33289);
			cityLabel.TextAlign = (System.Drawing.ContentAlignment)Numbers.GetConstant (33293);
			cityTextBox.Font = new System.Drawing.Font (StringTable.Resolve (9686), Numbers.GetFloat (33297), (System.Drawing.FontStyle)Numbers.GetConstant (33301), (System.Drawing.GraphicsUnit)Numbers.GetConstant (33305), ((byte)Numbers.GetConstant (33309)));
			cityTextBox.ForeColor = System.Drawing.Color.Black;
			cityTextBox.Location = new System.Drawing.Point (Numbers.GetConstant (33313), Numbers.GetConstant (33317));
			cityTextBox.MaxLength = Numbers.GetConstant (33321);
			cityTextBox.Name = StringTable.Resolve (79756);
			cityTextBox.Size = new System.Drawing.Size (Numbers.GetConstant (33325), Numbers.GetConstant (33329));
			cityTextBox.TabIndex = Numbers.GetConstant (33333);
			countryLabel.BackColor = System.Drawing.Color.Transparent;
			countryLabel.Location = new System.Drawing.Point (Numbers.GetConstant (33337), Numbers.GetConstant (33341));
			countryLabel.Name = StringTable.Resolve (14705);
			countryLabel.Size = new System.Drawing.Size (Numbers.GetConstant (33345), Numbers.GetConstant (33349));
			countryLabel.TabIndex = Numbers.GetConstant (33353);
			countryLabel.TextAlign = (System.Drawing.ContentAlignment)Numbers.GetConstant (33357);
			countryTextBox.Font = new System.Drawing.Font (StringTable.Resolve (9686), Numbers.GetFloat (33361), (System.Drawing.FontStyle)Numbers.GetConstant (33365), (System.Drawing.GraphicsUnit)Numbers.GetConstant (33369), ((byte)Numbers.GetConstant (33373)));
			countryTextBox.ForeColor = System.Drawing.Color.Black;
			countryTextBox.Location = new System.Drawing.Point (Numbers.GetConstant (33377), Numbers.GetConstant (33381));
			countryTextBox.MaxLength = Numbers.GetConstant (33385);
			countryTextBox.Name = StringTable.Resolve (38802);
			countryTextBox.Size = new System.Drawing.Size (Numbers.GetConstant (33389), Numbers.GetConstant (33393));
			countryTextBox.TabIndex = Numbers.GetConstant (33397);
			footerLabel.BackColor = System.Drawing.Color.Transparent;
			footerLabel.Location = new System.Drawing.Point (Numbers.GetConstant (33401), Numbers.GetConstant (33405));
			footerLabel.Name = StringTable.Resolve (15353);
			footerLabel.Size = new System.Drawing.Size (Numbers.GetConstant (33409), Numbers.GetConstant (33413));
			footerLabel.TabIndex = Numbers.GetConstant (33417);
			footerLabel.Text = StringTable.Resolve (79773);
			footerLabel.TextAlign = (System.Drawing.ContentAlignment)Numbers.GetConstant (33421);
			footerTextBox.Font = new System.Drawing.Font (StringTable.Resolve (9686), Numbers.GetFloat (33425), (System.Drawing.FontStyle)Numbers.GetConstant (33429), (System.Drawing.GraphicsUnit)Numbers.GetConstant (33433), ((byte)Numbers.GetConstant (33437)));
			footerTextBox.ForeColor = System.Drawing.Color.Black;
			footerTextBox.Location = new System.Drawing.Point (Numbers.GetConstant (33441), Numbers.GetConstant (33445));
			footerTextBox.MaxLength = Numbers.GetConstant (33449);
			footerTextBox.Name = StringTable.Resolve (61172);
			footerTextBox.Size = new System.Drawing.Size (Numbers.GetConstant (33453), Numbers.GetConstant (33457));
			footerTextBox.TabIndex = Numbers.GetConstant (33461);
			this.AutoScaleMode = (System.Windows.Forms.AutoScaleMode)Numbers.GetConstant (33465);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size (Numbers.GetConstant (33469), Numbers.GetConstant (33473));
			// The form's only direct child is mainGroupBox, and every other control reaches the
			// form through it.
			this.Controls.Add (mainGroupBox);
			this.Font = new System.Drawing.Font (StringTable.Resolve (9686), Numbers.GetFloat (33477), (System.Drawing.FontStyle)Numbers.GetConstant (33481), (System.Drawing.GraphicsUnit)Numbers.GetConstant (33485), ((byte)Numbers.GetConstant (33489)));
			this.FormBorderStyle = (System.Windows.Forms.FormBorderStyle)Numbers.GetConstant (33493);
			this.Margin = new System.Windows.Forms.Padding (Numbers.GetConstant (33497));
			this.MaximizeBox = Numbers.GetConstant (33501) != 0;
			this.MinimizeBox = Numbers.GetConstant (33505) != 0;
			this.Name = StringTable.Resolve (79798);
			this.RightToLeft = (System.Windows.Forms.RightToLeft)Numbers.GetConstant (33509);
			this.StartPosition = (System.Windows.Forms.FormStartPosition)Numbers.GetConstant (33513);
			this.Text = StringTable.Resolve (79809);
			// Load is wired last. The handler fires when the form is first shown, which is after
			// construction has finished.
			this.Load += new System.EventHandler (RecordEditorForm_Load);
			// The group box is resumed and laid out before the form. This makes its size and
			// children settle before the form's own pending layout runs.
			mainGroupBox.ResumeLayout (Numbers.GetConstant (33517) != 0);
			mainGroupBox.PerformLayout ();
			this.ResumeLayout (Numbers.GetConstant (33521) != 0);
		}
	}
}
