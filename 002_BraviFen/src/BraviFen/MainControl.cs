/*
 * Keeps the settings panel of the main window: profile choice, stationery and terms PDFs, duplex
 * and color flags, the attachment list, the split method with its criteria and area, the recipient
 * group and the delayed send time. Profiles are XML documents, saved as .prf files in a folder
 * under the common application data directory, or, for the unnamed entry, as one registry value;
 * the last chosen profile name is also kept in the registry. Most edits call Dirty and then ask
 * the hosting MainForm, reached through ParentForm, to rebuild the PDF and recompute prices. Three
 * shared flags steer this: disableEvent silences change handlers during programmatic updates,
 * maskEvents stops a selection change from reloading a profile, and enableProcessing blocks
 * rebuilds while a profile file loads. Init must be called once the control sits on a MainForm,
 * because it and most handlers cast ParentForm to that type.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

using Vintasoft.Imaging.Pdf;
using Vintasoft.Imaging.Pdf.Tree;
using Vintasoft.Imaging.Pdf.UI;

using Microsoft.Win32;

namespace BraviFen
{
    /// <summary>
    /// Kontrolle für BelsaRel Plugin
    /// </summary>
    public partial class MainControl : UserControl
    {
        /// <summary>
        /// Konstruktor von MainControl
        /// </summary>
        public MainControl()
        {
            // InitializeComponent has to run first: it creates every control the following lines
            // configure, including the date picker and its calendar.
            InitializeComponent();

            // MinDate is set before Value because the picker throws when Value is outside
            // MinDate..MaxDate; the second DateTime.Now is read later than the first, so it can
            // never be earlier than the minimum.
            this.dateTimePickerDelayed.MinDate = DateTime.Now;
            this.dateTimePickerDelayed.Value = DateTime.Now;
            // Mono: the drop-down calendar does not get MinDate and offers past days, which end the program
            FieldInfo calendar = typeof(DateTimePicker).GetField("month_calendar", BindingFlags.Instance | BindingFlags.NonPublic);
            // The private field is looked up by name; when the running framework has no such field
            // the lookup yields null and the calendar is left as it is.
            if (calendar != null)
            {
                ((MonthCalendar)calendar.GetValue(this.dateTimePickerDelayed)).MinDate = DateTime.Today;
            }

            // The timer only exists to end the short window that starts when the date calendar
            // closes; with 500 ms, cancelDisabled stays true for about half a second after a
            // close-up.
            this.closeTimer.Interval = 500;
            this.closeTimer.Tick += new EventHandler(this.CloseTimer_Tick);
        }

        /// <summary>
        /// One-shot tick: the timer is stopped first so it does not fire again, then the close-up
        /// window ends by clearing cancelDisabled.
        /// </summary>
        void CloseTimer_Tick(object sender, EventArgs e)
        {
            this.closeTimer.Stop();
            this.cancelDisabled = false;
        }

        /// <summary>
        /// A Windows Forms timer, so its Tick runs on the UI thread and may touch fields and
        /// controls directly.
        /// </summary>
        Timer closeTimer = new Timer();

        /// <summary>
        /// True from a close-up of the date calendar until the next timer tick; other code reads it
        /// through IsCancelDisabled.
        /// </summary>
        bool cancelDisabled = false;

        public bool IsCancelDisabled()
        {
            return this.cancelDisabled;
        }

        #region Properties
        
        /// <summary>
        /// Gibt an, ob Verarbeitung aktiv ist
        /// </summary>
        bool enableProcessing = true;

        /// <summary>
        /// Gibt an, ob Ereignisausführung unterdrückt werden soll
        /// </summary>
        bool disableEvent = false;

        /// <summary>
        /// Gibt an, ob Trennen aktiviert ist
        /// </summary>
        public bool IsSplitEnabled()
        {
            // Reads the split button state, which EnableSplit keeps off as long as none of the
            // four split method boxes is checked.
            return this.roundButtonSplit.Enabled;
        }

        public void EnableSplit(bool enable)
        {
            // The requested value is overridden: EnableSplit(true) with all four method boxes
            // unchecked still leaves the split button disabled; EnableSplit(false) always disables
            // it.
            if (!this.redCheckBoxPage.Checked && !this.redCheckBoxSearchPage.Checked && !this.redCheckBoxAreaSearch.Checked && !this.redCheckBoxChange.Checked)
            {
                enable = false;
            }
            this.roundButtonSplit.Enabled = enable;
        }

        /// <summary>
        /// Setzt Duplex-Schalter
        /// </summary>
        internal bool Duplex
        {
            // Reading goes straight to the check box; only writing is guarded.
            get { return checkBoxDuplex.Checked; }
            set
            {
                // disableEvent is raised around the assignment so checkBoxDuplex_CheckedChanged
                // returns at once: no dirty mark, no PDF rebuild and no price computation follow a
                // programmatic change.
                disableEvent = true;
                checkBoxDuplex.Checked = value;
                disableEvent = false;
            }
        }

        /// <summary>
        /// A plain settable flag, default false; the international handler hands its value to
        /// MainForm.SetInternational.
        /// </summary>
        internal bool International
        {
            get;
            set;
        } = false;

        /// <summary>
        /// C4 and Premium are plain settable flags with default false; nothing in this control
        /// reads them.
        /// </summary>
        internal bool C4
        {
            get;
            set;
        } = false;

        internal bool Premium
        {
            get;
            set;
        } = false;

        /// <summary>
        /// Registered is only ever tested as Registered &gt; 0, which is passed as the registered
        /// flag to every RebuildPdf call and to address trimming; 0 means false, any positive count
        /// true.
        /// </summary>
        internal int Registered
        {
            get;
            set;
        } = 0;

        /// <summary>
        /// Legt Gruppen fest
        /// </summary>
        /// <param name="groups">Gruppen</param>
        internal void SetGroups(List<Group> groups)
        {
            // The list is rebuilt from scratch: a "none" entry carrying an empty id is added
            // first, then every given group.
            comboBoxGroup.Items.Clear();
            comboBoxGroup.Items.Add(new Group(Properties.Resources.none, ""));
            foreach (Group group in groups)
            {
                comboBoxGroup.Items.Add(group);
            }
            bool found = false;
            // The search starts at index 1, skipping position 0, and compares names
            // case-insensitively with the group currently held by the service; the first match
            // wins.
            for (int i = 1; i < comboBoxGroup.Items.Count; i++)
            {
                if (comboBoxGroup.Items[i].ToString().ToLower() == Program.service.Group.ToLower())
                {
                    found = true;
                    comboBoxGroup.SelectedIndex = i;
                    break;
                }
            }
            // With no match, including an empty groups list or an empty service group, the
            // selection falls back to index 0.
            if (!found)
            {
                comboBoxGroup.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Holt Gruppen-Index
        /// </summary>
        /// <returns></returns>
        internal string GetGroupId()
        {
            // SelectedItem is null when nothing is selected, giving an empty id; the "none" entry
            // also yields an empty id because it was created with "".
            Group group = (Group)comboBoxGroup.SelectedItem;
            if (group != null)
            {
                return group.Id;
            }
            return "";
        }

        /// <summary>
        /// Setzt Versandzeitpunkt
        /// </summary>
        internal DateTime Delayed
        {
            // The picker value is both the stored send time and what the user sees; there is no
            // separate field.
            get { return dateTimePickerDelayed.Value; }
            set
            {
                // Assigning a time earlier than MinDate, which the constructor set to construction
                // time, makes the picker throw.
                dateTimePickerDelayed.Value = value;
            }
        }

        /// <summary>
        /// Setzt Alle-Schalter
        /// </summary>
        internal bool AllPages
        {
            get { return checkBoxAllPages.Checked; }
            set
            {
                disableEvent = true;
                checkBoxAllPages.Checked = value;
                disableEvent = false;
            }
        }

        /// <summary>
        /// Setzt Farb-Schalter
        /// </summary>
        internal bool Color
        {
            get { return checkBoxColor.Checked; }
            set
            {
                disableEvent = true;
                checkBoxColor.Checked = value;
                disableEvent = false;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Initialisiert MainControl
        /// </summary>
        public void Init()
        {
            // Without a parent form the method does nothing; all later steps need ParentForm and
            // cast it to MainForm.
            if (this.ParentForm == null)
            {
                return;
            }
            this.enableProcessing = false;

            this.enableProcessing = true;

            // The wait cursor covers profile loading and the full PDF rebuild, which can take a
            // while.
            this.ParentForm.Cursor = Cursors.WaitCursor;
            // LoadProfiles may load a stored profile and so trigger its own rebuild; afterwards
            // the form rebuilds once more with all its flags set and no forced front pages.
            LoadProfiles();
            ((this.ParentForm as MainForm)).RebuildPdf(true, true, true, true, new int[] { }, false);
            this.ParentForm.Cursor = Cursors.Default;
            ((this.ParentForm as MainForm)).ComputePrices(false, true);
            // initialized turns true only after profiles, PDF and prices are in place; other code
            // reads it through Initialized.
            initialized = true;
            this.ParentForm.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Holt Profilnamen
        /// </summary>
        /// <returns>Profilnamen</returns>
        private string[] GetProfiles()
        {
            // Collects the names of all .prf files in the profile folder, without extension,
            // creating the folder when missing; any I/O error is swallowed and the names found so
            // far are returned, possibly none.
            List<string> ret = new List<string>();
            try
            {
                String dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "BelsaRel");
                Directory.CreateDirectory(dir);
                foreach (String path in Directory.GetFiles(dir, "*.prf"))
                {
                    ret.Add(Path.GetFileNameWithoutExtension(path));
                }
            }
            catch
            {
            }
            return ret.ToArray();
        }

        /// <summary>
        /// Lädt Profile
        /// </summary>
        public void LoadProfiles()
        {
            // The list always begins with the "none" resource text, followed by the file-based
            // profile names.
            comboBoxProfiles.Items.Clear();
            comboBoxProfiles.Items.Add(Properties.Resources.none);
            foreach (String s in GetProfiles())
            {
                comboBoxProfiles.Items.Add(s);
            }
            // CreateSubKey opens the key or creates it; crt-profile holds the name saved by
            // SaveCrt and reads as "" when absent.
            using (RegistryKey appKey = Registry.CurrentUser.CreateSubKey("Software\\GalviVel\\BelsaRel"))
            {
                String crt = appKey.GetValue("crt-profile", "").ToString();
                // Names starting with '<' stand for the unnamed entry, as in SelectProfile and
                // comboBoxProfiles_SelectedIndexChanged, so only real profile names are loaded
                // here.
                if (crt.Length > 0 && crt[0] != '<')
                {
                    if (crt.Length > 0)
                    {
                        // price is false here, so no price computation happens during loading; the
                        // list selection is moved only when the file was read successfully.
                        if (LoadProfile(crt, false))
                        {
                            for (int i = 0; i < comboBoxProfiles.Items.Count; i++)
                            {
                                if (comboBoxProfiles.Items[i].ToString().ToLower() == crt.ToLower())
                                {
                                    // maskEvents makes SelectProfile return early, so the profile
                                    // just loaded is not loaded a second time by the selection
                                    // change.
                                    maskEvents = true;
                                    comboBoxProfiles.SelectedIndex = i;
                                    maskEvents = false;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        maskEvents = true;
                        comboBoxProfiles.SelectedIndex = 0;
                        comboBoxGroup.SelectedIndex = 0;
                        maskEvents = false;
                    }
                }
            }

            // If nothing got selected (no stored name, a failed load or an unknown name) the first
            // entry is chosen unmasked; the change handler then loads it, and for the unnamed
            // entry that means the registry profile.
            if (comboBoxProfiles.SelectedIndex < 0 && comboBoxProfiles.Items.Count > 0)
            {
                comboBoxProfiles.SelectedIndex = 0;
            }

            // Button states are refreshed last, after the selection and the dirty flag have
            // settled.
            EnableButtons();
        }

        /// <summary>
        /// Reinigt StaAdr
        /// </summary>
        /// <param name="s">StaAdr</param>
        /// <param name="registered">gibt an, ob registriert</param>
        /// <returns></returns>
        public string TrimAddress(string s, bool registered)
        {
            // An empty input is returned unchanged, so the placeholder logic in ApplyAddress can
            // recognise it.
            if (s.Length == 0)
            {
                return s;
            }
            // Nothing is filtered unless filterAddress is set; filterLine then chooses between
            // dropping the first line and removing the filter texts, never both.
            if (filterAddress)
            {
                if (filterLine)
                {
                    // The first line is dropped only for unregistered use. Example:
                    // "Firm\r\nStreet 1" gives idx 4 and then "Street 1"; idx 0, a leading line
                    // break, leaves the text untouched.
                    if (!registered)
                    {
                        int idx = s.IndexOfAny(new char[] { '\n', '\r' });
                        if (idx > 0)
                        {
                            s = s.Substring(idx).Trim();
                        }
                    }
                }
                else
                {
                    // Every filter text is removed wherever it occurs, case-sensitively and in
                    // list order, so an earlier removal can change what a later text matches.
                    if (filters != null)
                    {
                        foreach (string f in filters)
                        {
                            s = s.Replace(f, "");
                        }
                    }
                }
            }

            // Tabs become spaces, then double spaces are collapsed until none remain: "a    b"
            // becomes "a  b" and then "a b".
            s = s.Replace('\t', ' ');
            for (; s.IndexOf("  ") >= 0; s = s.Replace("  ", " "))
            {
            }

            // Lines are split on CR and LF with empty parts dropped, each line trimmed, blank ones
            // skipped, and the rest joined with CRLF; the final Trim removes the last CRLF.
            // Example: " A \r\n\r\n B " gives "A\r\nB".
            String[] lines = s.Split(new Char[] { '\r', '\n' },
            StringSplitOptions.RemoveEmptyEntries);
            String trimmed = "";
            foreach (String l in lines)
            {
                String ll = l.Trim();
                if (ll.Length > 0)
                {
                    trimmed += ll + "\r\n";
                }
            }
            return trimmed.Trim();
        }


        /// <summary>
        /// Holt oder legt StaAdr fest
        /// </summary>
        public string Address
        {
            get
            {
                // Returns the value already cleaned when it was set; nothing is recomputed on
                // read.
                return address;
            }
            set
            {
                // Every assignment goes through ApplyAddress, so the stored address is trimmed and
                // never empty; an empty result is replaced by the placeholder resource text.
                address = ApplyAddress(value, Registered > 0);
            }
        }

        /// <summary>
        /// Starts empty and stays so until Address is first assigned.
        /// </summary>
        private string address = "";

        private void EnableButtons()
        {
            // SelectedIndex > 0 excludes both the first entry and the no-selection value -1;
            // saving also needs unsaved changes, so an unchanged profile cannot be saved.
            this.buttonSaveProfile.Enabled = this.comboBoxProfiles.SelectedIndex > 0 && this.dirty;
            this.buttonDeleteProfile.Enabled = this.comboBoxProfiles.SelectedIndex > 0;
            this.buttonCopyProfile.Enabled = this.comboBoxProfiles.SelectedIndex > 0;
            this.buttonRenProfile.Enabled = this.comboBoxProfiles.SelectedIndex > 0;
        }

        private void SaveCrt()
        {
            // Nothing is written when no entry is selected.
            if (comboBoxProfiles.SelectedIndex < 0)
            {
                return;
            }
            using (RegistryKey appKey = Registry.CurrentUser.CreateSubKey("Software\\GalviVel\\BelsaRel"))
            {
                String s;
                // The entry text is stored as it is, including the "none" text; LoadProfiles later
                // skips names starting with '<'.
                s = comboBoxProfiles.SelectedItem.ToString();
                appKey.SetValue("crt-profile", s);
            }

        }

        /// <summary>
        /// Returns s when no profile has the same name case-insensitively; otherwise the first free
        /// "s(i)" with i from 1 to 999. Example: "New" with "new" and "New(1)" present gives
        /// "New(2)".
        /// </summary>
        private string GetName(string s, string[] profiles)
        {
            bool found = false;
            foreach (string p in profiles)
            {
                if (s.ToLower() == p.ToLower())
                {
                    found = true;
                    break;
                }
            }

            if (found)
            {
                for (int i = 1; i < 1000; i++)
                {
                    string test = s + "(" + i.ToString() + ")";
                    found = false;
                    foreach (string p in profiles)
                    {
                        if (test.ToLower() == p.ToLower())
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        s = test;
                        break;
                    }
                }
            }
            return s;
        }

        /// <summary>
        /// Speichert Profil ab
        /// </summary>
        /// <param name="name">Profilname</param>
        public void SaveProfile(string name)
        {
            // All settings go onto one root element as attributes, except the address filter,
            // which gets its own child element.
            XmlDocument document = new XmlDocument();
            XmlElement root = document.CreateElement("belsarel");
            document.AppendChild(root);

            // Paths are stored verbatim; every flag is written as "yes" or "no", which LoadProfile
            // compares exactly.
            XmlAttribute attStationary = document.CreateAttribute("stationary");
            attStationary.Value = textBoxSt.Text;
            root.Attributes.Append(attStationary);

            XmlAttribute attApplyStationary = document.CreateAttribute("apply-stationary");
            attApplyStationary.Value = checkBoxSta.Checked ? "yes" : "no";
            root.Attributes.Append(attApplyStationary);

            XmlAttribute attAgb = document.CreateAttribute("agb");
            attAgb.Value = textBoxAgb.Text;
            root.Attributes.Append(attAgb);

            XmlAttribute attApplyAgb = document.CreateAttribute("apply-agb");
            attApplyAgb.Value = checkBoxAgb.Checked ? "yes": "no";
            root.Attributes.Append(attApplyAgb);

            XmlAttribute attAgbAllPages = document.CreateAttribute("all-pages-agb");
            attAgbAllPages.Value = checkBoxAllPages.Checked ? "yes" : "no";
            root.Attributes.Append(attAgbAllPages);

            XmlAttribute attDuplex = document.CreateAttribute("duplex");
            attDuplex.Value = checkBoxDuplex.Checked ? "yes" : "no";
            root.Attributes.Append(attDuplex);

            XmlAttribute attColor = document.CreateAttribute("color");
            attColor.Value = checkBoxColor.Checked ? "yes" : "no";
            root.Attributes.Append(attColor);

            // The filter element carries the two filter switches as attributes and one filter-text
            // child per entry of the filters list.
            XmlElement elemFilter = document.CreateElement("address-filter");
            root.AppendChild(elemFilter);

            XmlAttribute attFilter = document.CreateAttribute("apply-filter");
            elemFilter.Attributes.Append(attFilter);
            attFilter.Value = filterAddress ? "yes" : "no";

            XmlAttribute attLine = document.CreateAttribute("first-line");
            elemFilter.Attributes.Append(attLine);
            attLine.Value = filterLine ? "yes" : "no";

            foreach (string s in filters)
            {
                XmlElement elemText = document.CreateElement("filter-text");
                elemText.InnerText = s;
                elemFilter.AppendChild(elemText);
            }

            // serial holds the method as text and is only written; LoadProfile restores the method
            // from serial-mode instead.
            XmlAttribute attSerial = document.CreateAttribute("serial");
            root.Attributes.Append(attSerial);
            attSerial.Value = "";
            if (redCheckBoxPage.Checked)
            {
                attSerial.Value = "page-nr";
            }
            else if (redCheckBoxSearchPage.Checked)
            {
                attSerial.Value = "page-text";
            }
            else if (redCheckBoxAreaSearch.Checked)
            {
                attSerial.Value = "area-text";
            }
            else if (redCheckBoxChange.Checked)
            {
                attSerial.Value = "area-changed";
            }

            // A group is stored only for a selection past index 0, and by its display name, not
            // its id; LoadProfile matches it back by name.
            if (comboBoxGroup.SelectedIndex > 0)
            {
                XmlAttribute attGroup = document.CreateAttribute("group");
                root.Attributes.Append(attGroup);
                attGroup.Value = comboBoxGroup.Text;
            }

            // Criteria text is always written, even empty, so loading never keeps a stale value.
            XmlAttribute attSerialCriteria = document.CreateAttribute("serial-criteria");
            root.Attributes.Append(attSerialCriteria);
            attSerialCriteria.Value = textBoxCriteria.Text;

            XmlAttribute attSerialCombine = document.CreateAttribute("serial-combine");
            root.Attributes.Append(attSerialCombine);
            attSerialCombine.Value = redCheckBoxCombine.Checked ? "yes" : "no";

            XmlAttribute attSerialArea = document.CreateAttribute("serial-area");
            root.Attributes.Append(attSerialArea);
            // The split area comes from the hosting MainForm; invariant culture keeps '.' as
            // decimal sign in every locale. Example: X 10.5, Y 20, W 100, H 40 gives
            // "10.5;20;100;40".
            RectangleF r = ((MainForm)(this.ParentForm)).SplitArea;
            attSerialArea.Value = r.X.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";"
                + r.Y.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";"
                + r.Width.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";"
                + r.Height.ToString(System.Globalization.CultureInfo.InvariantCulture);

            // The stored numbering is 1 to 4 for the four methods and 0 for none, one higher than
            // GetSplitMethod; should several boxes be checked, the last checked one in this order
            // wins.
            int mode = 0;
            if (redCheckBoxPage.Checked)
            {
                mode = 1;
            }
            if (redCheckBoxSearchPage.Checked)
            {
                mode = 2;
            }
            if (redCheckBoxAreaSearch.Checked)
            {
                mode = 3;
            }
            if (redCheckBoxChange.Checked)
            {
                mode = 4;
            }

            XmlAttribute attSerialMode = document.CreateAttribute("serial-mode");
            attSerialMode.Value = mode.ToString();
            root.Attributes.Append(attSerialMode);
            try
            {
                // A named profile goes to its .prf file, replacing an existing one; an empty name
                // stores the whole XML text in the registry value "profile", read back by
                // LoadProfile("").
                if (name.Length > 0)
                {
                    String path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "BelsaRel", name + ".prf");
                    document.Save(path);
                }
                else
                {
                    using (RegistryKey appKey = Registry.CurrentUser.CreateSubKey("Software\\GalviVel\\BelsaRel"))
                    {
                        appKey.SetValue("profile", document.OuterXml);
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are only shown, not rethrown, so callers such as SaveCrtProfile carry on
                // and clear the dirty flag regardless.
                Program.MessageBox(e.Message, Program.messageBoxIcon.error);
            }
        }

        /// <summary>
        /// Lädt Parameter des Sets
        /// </summary>
        /// <param name="set">Set</param>
        /// <param name="profileName">Profilname</param>
        internal void LoadSetSettings(Set set, string profileName)
        {
            XmlDocument document = new XmlDocument();
            try
            {
                String path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "BelsaRel", profileName + ".prf");
                if (!File.Exists(path))
                {
                    return;
                }
                document.Load(path);
            }
            catch
            {
            }

        }

        /// <summary>
        /// Lädt Profil
        /// </summary>
        /// <param name="name">Name des Profils</param>
        /// <param name="price">Nachberechnung Preis?</param>
        /// <returns>Sind die Profildaten korrekt?</returns>
        public bool LoadProfile(string name, bool price)
        {
            // An empty name selects the registry profile. Both sources return false before any
            // control is touched when there is nothing stored.
            XmlDocument document = new XmlDocument();
            try
            {
                if (name.Length == 0)
                {
                    using (RegistryKey appKey = Registry.CurrentUser.CreateSubKey("Software\\GalviVel\\BelsaRel"))
                    {
                        String s = (String)appKey.GetValue("profile", "");
                        if (s.Length > 0)
                        {
                            document.LoadXml(s);
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    String path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "BelsaRel", name + ".prf");
                    if (!File.Exists(path))
                    {
                        return false;
                    }

                    // Only the file branch sets enableProcessing to false, so rebuilds triggered
                    // by the control changes below return at once; it is set back at the end or in
                    // the catch block.
                    enableProcessing = false;
                    document.Load(path);
                }
                // With disableEvent set, Dirty does nothing and the duplex and color handlers skip
                // their work, but handlers without that check, such as the stationery and terms
                // boxes, still run their rebuild and price calls.
                disableEvent = true;
                if (document.DocumentElement.HasAttribute("stationary"))
                {
                    textBoxSt.Text = document.DocumentElement.Attributes["stationary"].Value;
                }
                if (document.DocumentElement.HasAttribute("apply-stationary"))
                {
                    // The box is checked only when the profile says so and the path is not in
                    // stas, which DisableStationary fills with switched-off paths.
                    checkBoxSta.Checked = document.DocumentElement.Attributes["apply-stationary"].Value == "yes" && !GetPath(textBoxSt.Text, stas);
                }
                if (document.DocumentElement.HasAttribute("agb"))
                {
                    textBoxAgb.Text = document.DocumentElement.Attributes["agb"].Value;
                }
                if (document.DocumentElement.HasAttribute("apply-agb"))
                {
                    // Same rule as stationery: a terms path in agbs is not switched back on by
                    // loading.
                    checkBoxAgb.Checked = document.DocumentElement.Attributes["apply-agb"].Value == "yes" && !GetPath(textBoxAgb.Text, agbs);
                }
                if (document.DocumentElement.HasAttribute("all-pages-agb"))
                {
                    checkBoxAllPages.Checked = document.DocumentElement.Attributes["all-pages-agb"].Value == "yes";
                }
                if (document.DocumentElement.HasAttribute("duplex"))
                {
                    checkBoxDuplex.Checked = document.DocumentElement.Attributes["duplex"].Value == "yes";
                }
                if (document.DocumentElement.HasAttribute("color"))
                {
                    checkBoxColor.Checked = document.DocumentElement.Attributes["color"].Value == "yes";
                }

                // A profile without a group attribute clears the service group; the service gets
                // the stored name before it is matched against the list.
                String group = "";
                if (document.DocumentElement.HasAttribute("group"))
                {
                    group = document.DocumentElement.Attributes["group"].Value;
                }
                Program.service.Group = group;

                bool found = false;
                // Matching runs only when real groups are listed; an unknown name selects the
                // first entry, while Program.service.Group keeps the stored name.
                if (comboBoxGroup.Items.Count > 1)
                {
                    if (group.Length > 0)
                    {
                        for (int i = 1; i < comboBoxGroup.Items.Count; i++)
                        {
                            if (group.ToLower() == comboBoxGroup.Items[i].ToString().ToLower())
                            {
                                comboBoxGroup.SelectedIndex = i;
                                found = true;
                                break;
                            }

                        }
                    }
                    if (!found)
                    {
                        group = "";
                        comboBoxGroup.SelectedIndex = 0;
                    }
                }

                // Criteria are reset to empty when missing, so the previous profile's text does
                // not leak into this one.
                if (document.DocumentElement.HasAttribute("serial-criteria"))
                {
                    textBoxCriteria.Text = document.DocumentElement.Attributes["serial-criteria"].Value;
                }
                else
                {
                    textBoxCriteria.Text = "";
                }
                if (document.DocumentElement.HasAttribute("serial-combine"))
                {
                    redCheckBoxCombine.Checked = document.DocumentElement.Attributes["serial-combine"].Value == "yes";
                }
                // Four invariant-culture numbers separated by ';' are expected; another count
                // leaves SplitArea unchanged, while a non-number throws FormatException, which
                // ends in the catch block and a false result.
                if (document.DocumentElement.HasAttribute("serial-area"))
                {
                    string[] s = document.DocumentElement.Attributes["serial-area"].Value.Split(new char[] { ';' });
                    if (s.Length == 4)
                    {
                        ((MainForm)(this.ParentForm)).SplitArea = new RectangleF(float.Parse(s[0], System.Globalization.CultureInfo.InvariantCulture),
                            float.Parse(s[1], System.Globalization.CultureInfo.InvariantCulture),
                            float.Parse(s[2], System.Globalization.CultureInfo.InvariantCulture),
                            float.Parse(s[3], System.Globalization.CultureInfo.InvariantCulture));
                    }
                }
                else
                {
                    ((MainForm)(this.ParentForm)).SplitArea = RectangleF.Empty;
                }

                // Methode
                int mode = 0;
                // The method is read only for named profiles; the unnamed profile always ends with
                // no method. Each assignment fires that box's handler, which clears the others and
                // calls RiseMethod when checked.
                if (document.DocumentElement.HasAttribute("serial-mode") && name.Length > 0)
                {
                    mode = int.Parse(document.DocumentElement.Attributes["serial-mode"].Value);
                }
                this.redCheckBoxPage.Checked = mode == 1;
                this.redCheckBoxSearchPage.Checked = mode == 2;
                this.redCheckBoxAreaSearch.Checked = mode == 3;
                this.redCheckBoxChange.Checked = mode == 4;


                // Filter
                XmlElement elemFilter = document.DocumentElement["address-filter"];
                // Filter settings are replaced only when the element exists; a profile without it
                // keeps whatever filters were active before.
                if (elemFilter != null)
                {
                    if (elemFilter.HasAttribute("apply-filter"))
                    {
                        filterAddress = elemFilter.Attributes["apply-filter"].Value == "yes";
                    }
                    if (elemFilter.HasAttribute("first-line"))
                    {
                        filterLine = elemFilter.Attributes["first-line"].Value == "yes";
                    }
                    
                    // The list is emptied before refilling, so loading never merges filters of two
                    // profiles.
                    filters.Clear();
                    foreach (XmlNode n in elemFilter.ChildNodes)
                    {
                        filters.Add(n.InnerText);
                    }
                }
            }
            catch (Exception e)
            {
                // On any failure the flags are reset so later edits and rebuilds work again; the
                // control may keep values set before the error, and no rebuild happens.
                this.dirty = false;
                this.buttonSaveProfile.Enabled = false;
                Program.MessageBox(e.Message, Program.messageBoxIcon.error);
                this.enableProcessing = true;
                this.disableEvent = false;
                return false;
            }
            // Success leaves the profile clean, re-enables processing and rebuilds with
            // attachments reread; prices follow only when the caller asked for them.
            this.disableEvent = false;
            this.dirty = false;
            this.buttonSaveProfile.Enabled = false;
            this.enableProcessing = true;
            this.RebuildPdf(true, true, new int[] { }, Registered > 0);
            if (price)
            {
                ((this.ParentForm as MainForm)).ComputePrices(false, true);
            }


            return true;
        }

        /// <summary>
        /// Copies the current duplex and color choices into a price request before it is sent.
        /// </summary>
        internal void AdjustPriceData(PriceData priceData)
        {
            priceData.duplex = checkBoxDuplex.Checked;
            priceData.color = checkBoxColor.Checked;
        }

        /// <summary>
        /// Holt Preis
        /// </summary>
        /// <param name="priceData">Kalkulationsdaten</param>
        /// <returns>Aktualisierte Daten</returns>
        public PriceData Prices(PriceData[] priceData)
        {
            // Sends all requests at once; each returned element is matched to a request by its id
            // attribute, and a null answer makes the method return null.
            XmlElement[] ret = Program.service.Prices(priceData);
            if (ret != null)
            {
                foreach (PriceData p in priceData)
                {
                    foreach (XmlElement e in ret)
                    {
                        if (e.HasAttribute("id"))
                        {
                            if (p.id == e.Attributes["id"].Value)
                            {
                                // Defaults are a euro sign (code point 8364) and "0.00" for every
                                // amount whose element is missing.
                                String currency = char.ConvertFromUtf32(8364);
                                String price = "0.00";
                                if (e["Costs"] != null)
                                {
                                    if (e["Costs"].HasAttribute("currency"))
                                    {
                                        // A Costs currency is taken verbatim; only the Balance
                                        // currency maps "EUR" and "USD" to symbols, and it
                                        // overrides the currency for all four amounts.
                                        currency = e["Costs"].Attributes["currency"].Value;
                                    }
                                    price = e["Costs"].InnerText;
                                }
                                String priceNet = "0.00";
                                if (e["NetCosts"] != null)
                                {
                                    priceNet = e["NetCosts"].InnerText;
                                }

                                // Shipping is only evaluated for the request marked first, which
                                // then takes over the international flag from the answer.
                                if (p.first)
                                {
                                    if (e["Shipping"] != null)
                                    {
                                        p.international = (e["Shipping"].InnerText == "international");
                                    }
                                }

                                String priceVAT = "0.00";
                                if (e["VAT"] != null)
                                {
                                    priceVAT = e["VAT"].InnerText;
                                }
                                String priceBalance = "0.00";
                                if (e["Balance"] != null)
                                {
                                    if (e["Balance"].HasAttribute("currency"))
                                    {
                                        currency = e["Balance"].Attributes["currency"].Value;
                                        if (currency.ToUpper() == "EUR")
                                        {
                                            currency = char.ConvertFromUtf32(8364);
                                        }
                                        else if (currency.ToUpper() == "USD")
                                        {
                                            currency = "$";
                                        }
                                    }
                                    priceBalance = e["Balance"].InnerText;
                                }
                                // Each amount gets a space and the currency appended, e.g. "12.50
                                // €"; the order is net, gross, VAT, balance.
                                p.SetRet(priceNet + " " + currency, price + " " + currency, priceVAT + " " + currency, priceBalance + " " + currency);
                            }
                        }
                    }
                }

                // A second pass looks for the element with id "total" and returns it as a new
                // PriceData; without it the method returns null even when single prices were set.
                foreach (XmlElement e in ret)
                {
                    if (e.HasAttribute("id"))
                    {
                        if (e.Attributes["id"].Value == "total")
                        {
                            PriceData p = new PriceData("total", false, false, 0, "", "", false, false, false, 0, false);
                            String currency = char.ConvertFromUtf32(8364);
                            String price = "0.00";
                            if (e["Costs"] != null)
                            {
                                if (e["Costs"].HasAttribute("currency"))
                                {
                                    currency = e["Costs"].Attributes["currency"].Value;
                                }
                                price = e["Costs"].InnerText;
                            }
                            String priceNet = "0.00";
                            if (e["NetCosts"] != null)
                            {
                                priceNet = e["NetCosts"].InnerText;
                            }

                            if (p.first)
                            {
                                if (e["Shipping"] != null)
                                {
                                    p.international = (e["Shipping"].InnerText == "international");
                                }
                            }

                            String priceVAT = "0.00";
                            if (e["VAT"] != null)
                            {
                                priceVAT = e["VAT"].InnerText;
                            }
                            String priceBalance = "0.00";
                            if (e["Balance"] != null)
                            {
                                if (e["Balance"].HasAttribute("currency"))
                                {
                                    currency = e["Balance"].Attributes["currency"].Value;
                                    if (currency.ToUpper() == "EUR")
                                    {
                                        currency = char.ConvertFromUtf32(8364);
                                    }
                                    else if (currency.ToUpper() == "USD")
                                    {
                                        currency = "$";
                                    }
                                }
                                priceBalance = e["Balance"].InnerText;
                            }
                            p.SetRet(priceNet + " " + currency, price + " " + currency, priceVAT + " " + currency, priceBalance + " " + currency);
                            // Returns at the first total element; any later one is ignored.
                            return p;
                        }
                    }

                }
            }
            return null;
        }

        /// <summary>
        /// Holt Preis für ein PDF von BelsaRel
        /// </summary>
        /// <param name="priceData">Kalkulationsdaten</param>
        /// <param name="showError">Fehler anzeigen?</param>
        /// <returns>Gibt an, ob korrekt</returns>
        public bool Price(PriceData priceData, bool showError = true)
        {
            // Single-request form of Prices: the request object is updated in place, and the
            // result only says whether the service answered.
            XmlElement ret = Program.service.Price(priceData, showError);
            if (ret != null)
            {
                String currency = char.ConvertFromUtf32(8364);
                String price = "0.00";
                if (ret["Costs"] != null)
                {
                    if (ret["Costs"].HasAttribute("currency"))
                    {
                        currency = ret["Costs"].Attributes["currency"].Value;
                    }
                    price = ret["Costs"].InnerText;
                }
                String priceNet = "0.00";
                if (ret["NetCosts"] != null)
                {
                    priceNet = ret["NetCosts"].InnerText;
                }

                // As in Prices, only the first request adopts the international flag from the
                // Shipping element.
                if (priceData.first)
                {
                    if (ret["Shipping"] != null)
                    {
                        priceData.international = (ret["Shipping"].InnerText == "international");
                    }
                }

                String priceVAT = "0.00";
                if (ret["VAT"] != null)
                {
                    priceVAT = ret["VAT"].InnerText;
                }
                String priceBalance = "0.00";
                if (ret["Balance"] != null)
                {
                    if (ret["Balance"].HasAttribute("currency"))
                    {
                        currency = ret["Balance"].Attributes["currency"].Value;
                        if (currency.ToUpper() == "EUR")
                        {
                            currency = char.ConvertFromUtf32(8364);
                        }
                        else if (currency.ToUpper() == "USD")
                        {
                            currency = "$";
                        }
                    }
                    priceBalance = ret["Balance"].InnerText;
                }
                // Amount strings follow the same pattern as in Prices: net, gross, VAT, balance,
                // each with currency.
                priceData.SetRet(priceNet + " " + currency, price + " " + currency, priceVAT + " " + currency, priceBalance + " " + currency);
            }
            return ret != null;
        }

        /// <summary>
        /// Holt aktuelles Profil
        /// </summary>
        /// <returns></returns>
        public string GetCrtProfile()
        {
            // Returns "" for the first entry or no selection, so callers get a real profile name
            // or nothing.
            string ret = "";
            if (this.comboBoxProfiles.SelectedIndex > 0)
            {
                ret = this.comboBoxProfiles.SelectedItem.ToString();
            }
            return ret;
        }

        /// <summary>
        /// Text of the entry selected before the current change; it decides where unsaved changes
        /// are written and is the default name when renaming.
        /// </summary>
        string crtProfile = "";

        /// <summary>
        /// Set while code changes the profile selection itself, so SelectProfile does not load the
        /// newly selected profile again.
        /// </summary>
        bool maskEvents = false;

        /// <summary>
        /// Speichert aktuelles Profil
        /// </summary>
        public void SaveCrtProfile()
        {
            // No selection means nothing to save; the save button is enabled only for entries
            // after the first.
            if (this.comboBoxProfiles.SelectedIndex < 0)
            {
                return;
            }
            // The current control state is written under the selected name, then the profile
            // counts as clean.
            SaveProfile(this.comboBoxProfiles.SelectedItem.ToString());
            this.dirty = false;
            EnableButtons();
        }

        #endregion

        #region Events

        private void buttonSaveProfile_Click(object sender, EventArgs e)
        {
            SaveCrtProfile();
        }

        private void buttonDeleteProfile_Click(object sender, EventArgs e)
        {
            // Nothing is deleted without a selection.
            if (comboBoxProfiles.SelectedIndex < 0)
            {
                return;
            }
            try
            {
                String path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "BelsaRel", comboBoxProfiles.SelectedItem.ToString() + ".prf");
                // The file goes first; if deleting throws, the list entry stays and only the
                // message box appears.
                File.Delete(path);

                comboBoxProfiles.Items.RemoveAt(comboBoxProfiles.SelectedIndex);
                if (comboBoxProfiles.Items.Count > 0)
                {
                    maskEvents = true;
                    // The masked change skips the automatic load, so SelectProfile is called
                    // explicitly once the mask is lifted and loads the first entry.
                    comboBoxProfiles.SelectedIndex = 0;
                    maskEvents = false;
                    SelectProfile();
                }
            }
            catch (Exception ex)
            {
                Program.MessageBox(ex.Message, Program.messageBoxIcon.error);
            }

            // Runs on success and failure, so the buttons always match the final selection.
            EnableButtons();
        }

        private void SelectSta()
        {
            // found stays false on cancel, on choosing the current file again (compared
            // case-insensitively) and on a failed A4 check; all of these uncheck stationery.
            bool found = false;
            using (OpenFileDialog fd = new OpenFileDialog())
            {
                fd.Filter = Properties.Resources.pdf;
                fd.Title = Properties.Resources.sta;
                if (fd.ShowDialog() == DialogResult.OK)
                {
                    if (this.textBoxSt.Text.ToLower() != fd.FileName.ToLower())
                    {
                        if (CheckA4(fd.FileName))
                        {
                            found = true;
                            this.textBoxSt.Text = fd.FileName;
                            // The rebuild is needed only while stationery is applied; the text
                            // change itself already marked the profile dirty through TextChanged.
                            if (checkBoxSta.Checked)
                            {
                                Dirty();
                                RebuildPdf(true, true, new int[] { }, Registered > 0);
                            }
                        }
                    }
                }
            }
            if (!found)
            {
                // Unchecking fires checkBoxSta_CheckedChanged, which disables the path box and the
                // browse button.
                checkBoxSta.Checked = false;
            }
        }

        private void buttonSta_Click(object sender, EventArgs e)
        {
            SelectSta();
        }

        private void textBoxSt_TextChanged(object sender, EventArgs e)
        {
            // The tooltip always shows the full current path.
            Dirty();
            this.toolTip1.SetToolTip(this.textBoxSt, this.textBoxSt.Text);
        }

        private void Dirty()
        {
            // Programmatic updates under disableEvent never mark the profile as changed.
            if (disableEvent)
            {
                return;
            }
            this.dirty = true;
            EnableButtons();
        }

        /// <summary>
        /// Setzt Modifiziert-Status zurück
        /// </summary>
        public void ResetDirty()
        {
            // Clears the flag and refreshes buttons so Save is disabled again.
            this.dirty = false;
            EnableButtons();
        }

        private void checkBoxDuplex_CheckedChanged(object sender, EventArgs e)
        {
            // Set by the Duplex setter and LoadProfile, so only user changes rebuild and reprice.
            if (disableEvent)
            {
                return;
            }
            // Duplex changes the page layout, so the PDF is rebuilt before prices are recomputed
            // from it.
            Dirty();
            RebuildPdf(true, true, new int[] { }, Registered > 0);
            ((this.ParentForm as MainForm)).ComputePrices(false, true);
        }

        /// <summary>
        /// Setzt Farb-Schalter
        /// </summary>
        /// <param name="color">Farb-Schalter</param>
        public void SetColor(bool color)
        {
            // Unlike the Color setter, this does not raise disableEvent, so the change handler
            // marks the profile dirty and recomputes prices.
            this.checkBoxColor.Checked = color;
        }

        private void checkBoxColor_CheckedChanged(object sender, EventArgs e)
        {
            // Dirty marking and pricing are skipped under disableEvent, but the viewer color below
            // is always updated so the display matches the box.
            if (!disableEvent)
            {
                Dirty();
                ((this.ParentForm as MainForm)).ComputePrices(false, true);
            }
            ((this.ParentForm as MainForm)).SetViewerColor(this.checkBoxColor.Checked);
        }

        private void buttonCopyProfile_Click(object sender, EventArgs e)
        {
            // The suggested name is the selected name made unique by GetName; the copy is written
            // from the current controls, so unsaved edits end up in the copy.
            String[] profiles = GetProfiles();
            String name = GetName(comboBoxProfiles.SelectedItem.ToString(), profiles);
            using (ProfileName k = new ProfileName(Properties.Resources.newProf1, profiles, name, true))
            {
                if (k.ShowDialog() == DialogResult.OK)
                {
                    SaveProfile(k.NewName);
                    maskEvents = true;
                    // The new entry is selected masked, so no reload happens; the controls already
                    // show what was saved.
                    comboBoxProfiles.SelectedIndex = comboBoxProfiles.Items.Add(k.NewName);
                    maskEvents = false;
                    this.dirty = false;
                    EnableButtons();
                    this.SaveCrt();
                }
            }
        }

        private void SelectProfile()
        {
            // Re-entry guard: while a load runs, selection changes caused by it do nothing.
            if (maskEvents)
            {
                return;
            }
            maskEvents = true;
            String s = comboBoxProfiles.SelectedItem.ToString();
            // An entry starting with '<' is the unnamed profile, loaded from the registry through
            // the empty name.
            if (s.StartsWith("<"))
            {
                s = "";
            }
            if (LoadProfile(s, true))
            {
                // The name is remembered for the next start only when loading succeeded.
                SaveCrt();
            }
            EnableButtons();
            maskEvents = false;
        }

        private void comboBoxProfiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Mono: removing the selected profile from the list unselects it first
            if (comboBoxProfiles.SelectedIndex < 0)
            {
                return;
            }
            // Before switching, unsaved changes of the previous profile may be saved; this is
            // skipped for masked changes and while profile handling is disabled.
            if (!maskEvents && IsDirty())
            {
                if (crtProfile.Length > 0)
                {
                    if (Program.MessageBox(Properties.Resources.profile, Program.messageBoxIcon.question) == DialogResult.OK)
                    {
                        // The old profile is written under its own name; an entry starting with
                        // '<' is saved to the registry through the empty name.
                        SaveProfile(crtProfile[0] == '<' ? "" : crtProfile);
                    }
                }
            }
            SelectProfile();
            crtProfile = comboBoxProfiles.Text;

            // Entries starting with '<' cannot be deleted.
            buttonDeleteProfile.Enabled = crtProfile[0] != '<';
        }

        void UpdateAttsButtons()
        {
            // Delete needs a selected row; Up also needs that row not to be the first one.
            this.buttonDelAtt.Enabled = this.dataGridViewAtts.SelectedRows.Count > 0;
            this.buttonUpAtt.Enabled = this.dataGridViewAtts.SelectedRows.Count > 0 && this.dataGridViewAtts.SelectedRows[0].Index > 0;
        }

        private void dataGridViewAtts_SelectionChanged(object sender, EventArgs e)
        {
            UpdateAttsButtons();
        }

        /// <summary>
        /// Erzeugt PDF
        /// </summary>
        /// <param name="ann">Anhänge des Sets neu Lesen?</param>
        /// <param name="show">Anzeigen?</param>
        public void RebuildPdf(bool ann, bool show, int[] forceFrontPages, bool registered)
        {
            // Returns while a profile file is loading, so one rebuild after loading replaces many
            // partial ones.
            if (!enableProcessing)
            {
                return;
            }
            // When the form reports a split state and attachments are to be reread, only prices
            // are recomputed; otherwise the form rebuilds with its two middle flags false.
            if (((this.ParentForm as MainForm)).IsSplitted() & ann)
            {
                ((this.ParentForm as MainForm)).ComputePrices(false, true);
            }
            else
            {
                ((this.ParentForm as MainForm)).RebuildPdf(ann, false, false, show, forceFrontPages, registered);
            }
        }

        /// <summary>
        /// Holt Anhänge
        /// </summary>
        /// <returns></returns>
        public string[] GetAtts()
        {
            List<String> ret = new List<string>();
            // Paths are returned in the grid's display order, which the Up button changes.
            foreach (DataGridViewRow r in this.dataGridViewAtts.Rows)
            {
                ret.Add(r.Cells[0].Value.ToString());
            }
            return ret.ToArray();
        }

        /// <summary>
        /// Legt Anhänge fest
        /// </summary>
        /// <param name="atts"></param>
        public void SetAtts(string[] atts)
        {
            // Replaces all rows without an A4 check, a rebuild or a dirty mark; the caller handles
            // those.
            dataGridViewAtts.Rows.Clear();
            foreach (String path in atts)
            {
                dataGridViewAtts.Rows.Add(new object[] { path });
            }
        }

        
        internal bool CheckA4(string filePath)
        {
            // The cursor is set back to default on each of the three exits.
            this.ParentForm.Cursor = Cursors.WaitCursor;
            PdfDocument doc;
            try
            {
                // A file that cannot be opened is reported with its path and rejected.
                doc = new PdfDocument(filePath, true);
            }
            catch (Exception exc)
            {
                Program.MessageBox(filePath + " - " + exc.Message, Program.messageBoxIcon.error);
                this.ParentForm.Cursor = Cursors.Default;
                return false;
            }
            // VsViewer.CheckA4 decides on the page format; a rejected document is disposed before
            // returning.
            if (!VsViewer.CheckA4(doc))
            {
                Program.MessageBox(filePath + " - " + Properties.Resources.size, Program.messageBoxIcon.error);
                doc.Dispose();
                this.ParentForm.Cursor = Cursors.Default;
                return false;
            }
            doc.Dispose();
            this.ParentForm.Cursor = Cursors.Default;
            return true;
        }

        bool AddAtt(string filePath)
        {
            // Same checks as CheckA4; only an accepted file is appended as a row, and the caller
            // does the rebuild.
            this.ParentForm.Cursor = Cursors.WaitCursor;
            PdfDocument doc;
            try
            {
                doc = new PdfDocument(filePath, true);
            }
            catch (Exception exc)
            {
                Program.MessageBox(filePath + " - " + exc.Message, Program.messageBoxIcon.error);
                this.ParentForm.Cursor = Cursors.Default;
                return false;
            }
            if (!VsViewer.CheckA4(doc))
            {
                Program.MessageBox(filePath + " - " + Properties.Resources.size, Program.messageBoxIcon.error);
                doc.Dispose();
                this.ParentForm.Cursor = Cursors.Default;
                return false;
            }
            doc.Dispose();
            this.dataGridViewAtts.Rows.Add(new object[] { filePath });
            this.ParentForm.Cursor = Cursors.Default;
            return true;
        }

        private void buttonAddAtt_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog d = new OpenFileDialog())
            {
                d.Filter = Properties.Resources.pdf;

                if (d.ShowDialog() == DialogResult.OK)
                {
                    // Rebuild, pricing and dirty mark follow only when the file was accepted.
                    if (AddAtt(d.FileName))
                    {
                        this.ParentForm.Cursor = Cursors.WaitCursor;
                        RebuildPdf(true, true, new int[] { }, Registered > 0);
                        this.ParentForm.Cursor = Cursors.Default;
                        ((this.ParentForm as MainForm)).ComputePrices(false, true);
                        Dirty();
                    }
                }
            }
        }

        private void buttonDelAtt_Click(object sender, EventArgs e)
        {
            this.ParentForm.Cursor = Cursors.WaitCursor;

            // MultiSelect is off and the button is enabled only with a selection, so exactly one
            // row is removed.
            this.dataGridViewAtts.Rows.Remove(this.dataGridViewAtts.SelectedRows[0]);

            RebuildPdf(true, true, new int[] { }, Registered > 0);
            ((this.ParentForm as MainForm)).ComputePrices(false, true);
            this.ParentForm.Cursor = Cursors.Default;
            Dirty();
        }

        private void buttonUpAtt_Click(object sender, EventArgs e)
        {
            this.ParentForm.Cursor = Cursors.WaitCursor;

            // Tags hold each row's new position: with rows A, B, C and C selected (idx 2), C gets
            // 1, B gets 2 and A keeps 0; the grid is then sorted with GridComparer.
            int idx = this.dataGridViewAtts.SelectedRows[0].Index;
            foreach (DataGridViewRow r in this.dataGridViewAtts.Rows)
            {
                if (r.Index == idx)
                {
                    r.Tag = idx - 1;
                }
                else if (r.Index == idx - 1)
                {
                    r.Tag = idx;
                }
                else
                {
                    r.Tag = r.Index;
                }
            }
            GridComparer c = new GridComparer();
            this.dataGridViewAtts.Sort(c);

            // The moved row may now be the first one, so the button states are checked again.
            UpdateAttsButtons();

            RebuildPdf(true, true, new int[] { }, Registered > 0);
            ((this.ParentForm as MainForm)).ComputePrices(false, true);
            this.ParentForm.Cursor = Cursors.Default;
            Dirty();
        }

        #endregion
        

        private void textBoxAgb_TextChanged(object sender, EventArgs e)
        {
            // The PDF is rebuilt only when the path exists; prices are recomputed on every text
            // change.
            Dirty();
            if (File.Exists(textBoxAgb.Text))
            {
                RebuildPdf(true, true, new int[] { }, Registered > 0);
            }
            ((this.ParentForm as MainForm)).ComputePrices(false, true);
        }

        private void checkBoxAgb_CheckedChanged(object sender, EventArgs e)
        {
            Dirty();

            // Path box, browse button and all-pages option are usable only while terms are
            // applied.
            this.textBoxAgb.Enabled = this.checkBoxAgb.Checked;
            this.buttonAgb.Enabled = this.checkBoxAgb.Checked;
            this.checkBoxAllPages.Enabled = this.checkBoxAgb.Checked;
            if (!this.checkBoxAgb.Checked)
            {
                // Switching terms off also switches off the all-pages option.
                this.checkBoxAllPages.Checked = false;
            }
            if (this.checkBoxAgb.Checked)
            {
                // Terms force duplex on and lock the box; switching terms off unlocks it but
                // leaves duplex checked.
                this.checkBoxDuplex.Enabled = false;
                this.checkBoxDuplex.Checked = true;
            }
            else
            {
                this.checkBoxDuplex.Enabled = true;
            }

            // An existing file leads to a rebuild in both directions; a missing path that was
            // switched off earlier asks for a new file when terms are switched on.
            if (File.Exists(textBoxAgb.Text))
            {
                RebuildPdf(true, true, new int[] { }, Registered > 0);
                ((this.ParentForm as MainForm)).ComputePrices(false, true);
            }
            else if (checkBoxAgb.Checked)
            {
                if (GetPath(textBoxAgb.Text, agbs))
                {
                    SelectAgb();
                }
            }
        }

        private void textBoxAgb_DragEnter(object sender, DragEventArgs e)
        {
            // A drop is offered only for exactly one existing file ending in .pdf,
            // case-insensitively; otherwise Effect stays None and the drop is refused.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                Array data = e.Data.GetData(DataFormats.FileDrop) as Array;
                if (data != null)
                {
                    string[] fileNames = e.Data.GetData(DataFormats.FileDrop, false) as string[];

                    if (fileNames != null && fileNames.Length == 1)
                    {
                        if (File.Exists(fileNames[0]))
                        {
                            string ext = Path.GetExtension(fileNames[0]).ToLower();
                            if (ext == ".pdf")
                            {
                                e.Effect = DragDropEffects.Copy;
                            }
                        }
                    }
                }
            }
        }

        private void textBoxAgb_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                Array data = e.Data.GetData(DataFormats.FileDrop) as Array;
                if (data != null)
                {
                    if (data.Length == 1)
                    {
                        string[] fileNames = e.Data.GetData(DataFormats.FileDrop, false) as string[];
                        // The same path again, compared case-insensitively, is ignored; a new one
                        // must pass the A4 check.
                        if (this.textBoxAgb.Text.ToLower() != fileNames[0].ToLower())
                        {
                            if (CheckA4(fileNames[0]))
                            {
                                this.textBoxAgb.Text = fileNames[0];
                                // Unlike stationery, a dropped terms file marks dirty and rebuilds
                                // whether or not terms are applied.
                                Dirty();
                                RebuildPdf(true, true, new int[] { }, Registered > 0);
                            }
                        }
                    }
                }
            }
        }

        private void textBoxSt_DragEnter(object sender, DragEventArgs e)
        {
            // Same acceptance rule as for terms: one existing .pdf file.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                Array data = e.Data.GetData(DataFormats.FileDrop) as Array;
                if (data != null)
                {
                    string[] fileNames = e.Data.GetData(DataFormats.FileDrop, false) as string[];

                    if (fileNames != null && fileNames.Length == 1)
                    {
                        if (File.Exists(fileNames[0]))
                        {

                            string ext = Path.GetExtension(fileNames[0]).ToLower();
                            if (ext == ".pdf")
                            {
                                e.Effect = DragDropEffects.Copy;
                            }
                        }
                    }
                }
            }
        }

        private void textBoxSt_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                Array data = e.Data.GetData(DataFormats.FileDrop) as Array;
                if (data != null)
                {
                    if (data.Length == 1)
                    {
                        string[] fileNames = e.Data.GetData(DataFormats.FileDrop, false) as string[];
                        // A new stationery file must differ from the current one and pass the A4
                        // check.
                        if (this.textBoxSt.Text.ToLower() != fileNames[0].ToLower())
                        {
                            if (CheckA4(fileNames[0]))
                            {
                                this.textBoxSt.Text = fileNames[0];
                                // Dirty mark and rebuild only while stationery is applied; the
                                // text change already marked the profile dirty.
                                if (checkBoxSta.Checked)
                                {
                                    Dirty();
                                    RebuildPdf(true, true, new int[] { }, Registered > 0);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Holt Stationery
        /// </summary>
        public string Stationary
        {
            get
            {
                // The path counts only while stationery is applied; otherwise "".
                return checkBoxSta.Checked ? this.textBoxSt.Text : "";
            }
        }

        /// <summary>
        /// Deaktiviert Stationery
        /// </summary>
        /// <param name="path">Pfad</param>
        public void DisableStationary(string path)
        {
            // An empty path is ignored; otherwise stationery is switched off and the path
            // remembered, so LoadProfile will not re-enable it and re-checking asks for another
            // file.
            if (path == "")
            {
                return;
            }
            checkBoxSta.Checked = false;
            AddPath(path, stas);
        }

        /// <summary>
        /// Deaktiviert AGB
        /// </summary>
        /// <param name="path">Pfad</param>
        public void DisableAgb(string path)
        {
            // Same rule as DisableStationary, for the terms file and the agbs list.
            if (path == "")
            {
                return;
            }
            checkBoxAgb.Checked = false;
            AddPath(path, agbs);
        }

        private void AddPath(string path, List<string> list)
        {
            // Paths are compared case-insensitively, so each path is stored once.
            bool found = false;
            foreach (String s in list)
            {
                if (s.ToLower() == path.ToLower())
                {
                    found = true;
                    break;
                }
            }
            if (!found)
            {
                list.Add(path);
            }
        }

        private bool GetPath(string path, List<string> list)
        {
            // Membership test: true when the path is in the list, compared case-insensitively.
            foreach (String s in list)
            {
                if (s.ToLower() == path.ToLower())
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Switched-off paths for stationery and terms; kept for the lifetime of the control and
        /// never saved in profiles.
        /// </summary>
        List<String> stas = new List<string>();
        List<String> agbs = new List<string>();

        /// <summary>
        /// Holt AGB
        /// </summary>
        public string Agb
        {
            get
            {
                // The terms path counts only while terms are applied; otherwise "".
                return checkBoxAgb.Checked ? this.textBoxAgb.Text : "";
            }
        }

        /// <summary>
        /// Hol AGB für alle Seiten?
        /// </summary>
        public bool AgbAll
        {
            get
            {
                // Read straight from the box, which is only enabled and possibly checked while
                // terms are applied.
                return checkBoxAllPages.Checked;
            }
        }

        /// <summary>
        /// Holt, ob Sätze kombiniert werden sollen
        /// </summary>
        public bool Combine
        {
            get
            {
                // Read straight from the box, whether or not it is enabled.
                return this.redCheckBoxCombine.Checked;
            }
        }

        /// <summary>
        /// Holt Methode
        /// </summary>
        /// <returns></returns>
        public int GetSplitMethod()
        {
            // Numbering used by RiseMethod and MethodChanged: 0 page, 1 page text search, 2 area
            // search, 3 area change, -1 none.
            if (this.redCheckBoxPage.Checked)
            {
                return 0;
            }
            if (this.redCheckBoxSearchPage.Checked)
            {
                return 1;
            }
            if (this.redCheckBoxAreaSearch.Checked)
            {
                return 2;
            }
            if (this.redCheckBoxChange.Checked)
            {
                return 3;
            }
            return -1;
        }

        /// <summary>
        /// Holt oder setzt das Kriterium für die Trennen-Seiten-Funktion
        /// </summary>
        public string SplitCriteria
        {
            get
            {
                // Setting the text fires textBoxCriteria_TextChanged, which raises CriteriaChanged
                // and marks the profile dirty.
                return this.textBoxCriteria.Text;
            }
            set
            {
                this.textBoxCriteria.Text = value;
            }
        }

        /// <summary>
        /// One info popup shared by all info buttons.
        /// </summary>
        Info info = new Info();

        private void checkBoxSta_CheckedChanged(object sender, EventArgs e)
        {
            // Path box and browse button follow the check box.
            this.textBoxSt.Enabled = this.checkBoxSta.Checked;
            this.buttonSta.Enabled = this.checkBoxSta.Checked;
            Dirty();
            // With an existing file the PDF is rebuilt on both check and uncheck, so stationery is
            // added or removed; a missing path that was switched off earlier asks for a new file.
            if (File.Exists(textBoxSt.Text))
            {
                RebuildPdf(true, true, new int[] { }, Registered > 0);
            }
            else if (checkBoxSta.Checked)
            {
                if (GetPath(textBoxSt.Text, stas))
                {
                    SelectSta();
                }
            }

        }

        /// <summary>
        /// Set by Dirty, cleared by saving, loading or ResetDirty; drives the Save button and the
        /// prompt on profile change.
        /// </summary>
        bool dirty = false;

        private void dataGridViewAtts_DragEnter(object sender, DragEventArgs e)
        {
            // Any number of files is accepted, but one missing file or one non-.pdf file refuses
            // the whole drop.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                Array data = e.Data.GetData(DataFormats.FileDrop) as Array;
                if (data != null)
                {
                    string[] fileNames = e.Data.GetData(DataFormats.FileDrop, false) as string[];
                    if (fileNames != null && fileNames.Length > 0)
                    {
                        foreach (string path in fileNames)
                        {
                            if (!File.Exists(path))
                            {
                                return;
                            }
                            string ext = Path.GetExtension(path).ToLower();
                            if (ext != ".pdf")
                            {
                                return;
                            }
                        }
                        e.Effect = DragDropEffects.Copy;
                    }
                }
            }
        }

        private void dataGridViewAtts_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                Array data = e.Data.GetData(DataFormats.FileDrop) as Array;
                if (data != null)
                {
                    string[] fileNames = e.Data.GetData(DataFormats.FileDrop, false) as string[];
                    if (fileNames != null && fileNames.Length > 0)
                    {
                        bool added = false;
                        foreach (string path in fileNames)
                        {
                            // |= tries every file even after a failure; each rejected file shows
                            // its own message.
                            added |= AddAtt(path);
                        }
                        // One rebuild and one price computation follow when at least one file was
                        // added.
                        if (added)
                        {
                            this.ParentForm.Cursor = Cursors.WaitCursor;
                            RebuildPdf(true, true, new int[] { }, Registered > 0);
                            this.ParentForm.Cursor = Cursors.Default;
                            ((this.ParentForm as MainForm)).ComputePrices(false, true);
                        }
                    }
                }
            }
        }

        private void checkBoxAllPages_CheckedChanged(object sender, EventArgs e)
        {
            // The PDF is rebuilt only when the terms file exists; prices are recomputed in every
            // case.
            Dirty();
            if (File.Exists(textBoxAgb.Text))
            {
                RebuildPdf(true, true, new int[] { }, Registered > 0);
            }
            ((this.ParentForm as MainForm)).ComputePrices(false, true);
        }

        private void SelectAgb()
        {
            // Mirrors SelectSta for the terms file: cancel, the same path again or a failed A4
            // check unchecks terms.
            bool found = false;
            using (OpenFileDialog fd = new OpenFileDialog())
            {
                fd.Filter = Properties.Resources.pdf;
                fd.Title = Properties.Resources.terms;
                if (fd.ShowDialog() == DialogResult.OK)
                {
                    if (this.textBoxAgb.Text.ToLower() != fd.FileName.ToLower())
                    {
                        if (CheckA4(fd.FileName))
                        {
                            found = true;

                            this.textBoxAgb.Text = fd.FileName;

                            // Dirty mark and rebuild only while terms are applied; the text change
                            // itself already marked the profile dirty.
                            if (checkBoxAgb.Checked)
                            {
                                Dirty();
                                RebuildPdf(true, true, new int[] { }, Registered > 0);
                            }
                        }
                    }
                }
            }
            if (!found)
            {
                checkBoxAgb.Checked = false;
            }
        }

        private void buttonAgb_Click(object sender, EventArgs e)
        {
            SelectAgb();
        }

        private void textBoxAddress_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\n' || e.KeyChar == '\r')
            {
                e.Handled = true;
                ((this.ParentForm as MainForm)).ComputePrices(false, true);
            }
        }

        private void buttonNewProfile_Click(object sender, EventArgs e)
        {
            // The default name comes from the resource text made unique; the new profile file
            // holds the current control settings.
            String[] profiles = GetProfiles();
            String name = GetName(Properties.Resources.newProfile, profiles);
            using (ProfileName k = new ProfileName(Properties.Resources.newProf1, profiles, name, true))
            {
                if (k.ShowDialog() == DialogResult.OK)
                {
                    SaveProfile(k.NewName);
                    maskEvents = true;
                    // Selected masked, so the new profile is not reloaded; the controls already
                    // show what was saved.
                    comboBoxProfiles.SelectedIndex = comboBoxProfiles.Items.Add(k.NewName);
                    maskEvents = false;
                    this.dirty = false;
                    EnableButtons();
                    this.SaveCrt();
                }
            }
        }

        private void buttonRenProfile_Click(object sender, EventArgs e)
        {
            String[] profiles = GetProfiles();
            // The dialog starts with the previously selected profile name as default.
            String name = crtProfile;
            using (ProfileName k = new ProfileName(Properties.Resources.newProf1, profiles, name, true))
            {
                if (k.ShowDialog() == DialogResult.OK)
                {
                    maskEvents = true;

                    String oldName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "BelsaRel", comboBoxProfiles.SelectedItem.ToString() + ".prf");
                    String newName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "BelsaRel", k.NewName + ".prf");
                    // The file is moved first, then the old list entry is replaced by the new
                    // name, all while selection changes are masked.
                    File.Move(oldName, newName);
                    comboBoxProfiles.Items.RemoveAt(comboBoxProfiles.SelectedIndex);
                    comboBoxProfiles.SelectedIndex = comboBoxProfiles.Items.Add(k.NewName);
                    maskEvents = false;
                    this.dirty = false;
                    EnableButtons();
                    this.SaveCrt();
                }
            }
        }

        string ApplyAddress(string s, bool registered)
        {
            // Trims as TrimAddress does; an empty result becomes the placeholder resource text, so
            // the address is never empty.
            s = TrimAddress(s, registered);
            if (s.Length == 0)
            {
                s = Properties.Resources.empty;
            }
            return s;
        }

        /// <summary>
        /// Set by DisableProfile and never cleared; afterwards IsDirty always returns false, so no
        /// save prompt appears.
        /// </summary>
        bool profileDisabled = false;

        public bool IsDirty()
        {
            // Reports clean while profile handling is disabled, whatever the dirty flag holds.
            if (profileDisabled)
            {
                return false;
            }
            return this.dirty;
        }

        /// <summary>
        /// Address filter settings, filled by LoadProfile and the filter dialog and written by
        /// SaveProfile.
        /// </summary>
        bool filterAddress = false;
        bool filterLine = false;

        List<string> filters = new List<string>();

        public bool FilterAddress
        {
            get
            {
                return this.filterAddress;
            }
        }

        public bool FilterLine
        {
            get
            {
                return this.filterLine;
            }
        }

        public string[] Filters
        {
            get
            {
                // Returns a new array, so callers cannot change the list.
                return this.filters.ToArray();
            }
        }

        /// <summary>
        /// Holt aktuellen Filter oder gibt Filterdialog aus
        /// </summary>
        /// <param name="show">Anzeigen?</param>
        /// <param name="s">StaAdr</param>
        /// <returns>gereinigte StaAdr</returns>
        public string AddressFilter(bool show, string s)
        {
            // With show set, the dialog starts from the current settings; OK replaces all three
            // and marks dirty, Cancel keeps them.
            if (show)
            {
                using (Filters f = new Filters())
                {
                    f.Filter = filterAddress;
                    f.Line = filterLine;
                    f.Texts = filters.ToArray();
                    if (f.ShowDialog() == DialogResult.OK)
                    {
                        filterAddress = f.Filter;
                        filterLine = f.Line;
                        filters.Clear();
                        filters.AddRange(f.Texts);

                        Dirty();
                    }
                }
            }
            // Always returns the given address cleaned with the settings in effect after the
            // dialog.
            return ApplyAddress(s, Registered > 0);
        }

        private void redCheckBoxInternational_CheckedChanged(object sender, EventArgs e)
        {
            if (!disableEvent)
            {
                ((this.ParentForm as MainForm)).SetInternational(International);
                ((this.ParentForm as MainForm)).ComputePrices(false, true);
            }
        }

        internal void SetDirty()
        {
            // Goes through Dirty, so it does nothing while disableEvent is set.
            Dirty();
        }

        bool initialized = false;

        internal bool Initialized
        {
            get
            {
                return this.initialized;
            }
            set
            {
                this.initialized = value;
            }
        }

        internal void DisableProfile()
        {
            // One-way switch; no code in this control clears it again.
            this.profileDisabled = true;
        }

        private void infoButton1_Click(object sender, EventArgs e)
        {
            // Each popup is anchored at the right edge and vertical middle of its button, in
            // screen coordinates.
            info.ShowInfo(Properties.Resources.info1, infoButton1.PointToScreen(new Point(infoButton1.Width, infoButton1.Height / 2)));
        }

        private void infoButton2_Click(object sender, EventArgs e)
        {
            info.ShowInfo(Properties.Resources.info2, infoButton2.PointToScreen(new Point(infoButton2.Width, infoButton2.Height / 2)));
        }

        private void infoButton3_Click(object sender, EventArgs e)
        {
            info.ShowInfo(Properties.Resources.info3, infoButton3.PointToScreen(new Point(infoButton3.Width, infoButton3.Height / 2)));
        }

        private void infoButton4_Click(object sender, EventArgs e)
        {
            info.ShowInfo(Properties.Resources.info4, infoButton4.PointToScreen(new Point(infoButton4.Width, infoButton4.Height / 2)));
        }

        private void redCheckBoxPage_CheckedChanged(object sender, EventArgs e)
        {
            // The four method boxes act as one group: checking one unchecks the other three, whose
            // handlers then only mark dirty.
            if (this.redCheckBoxPage.Checked)
            {
                this.redCheckBoxAreaSearch.Checked = false;
                this.redCheckBoxSearchPage.Checked = false;
                this.redCheckBoxChange.Checked = false;

                int page = 0;
                // Page mode needs a positive whole number: "3" stays, while "abc", "0" or "-2"
                // empty the box; TryParse leaves page at 0 on failure.
                int.TryParse(this.textBoxCriteria.Text, out page);
                if (!(page > 0))
                {
                    this.textBoxCriteria.Text = "";
                }
                RiseMethod(false);
            }

            Dirty();
        }

        public void RiseMethod(bool init)
        {
            if (init)
            {
                // init only sets disableEvent for the duration; the method always leaves
                // disableEvent false, whatever it was on entry.
                this.disableEvent = true;
            }

            int method = this.GetSplitMethod();
            // Method 3, area change, clears the criteria; every other value, including -1, enables
            // the box.
            if (method != 3)
            {
                this.textBoxCriteria.Enabled = true;
            }
            else
            {
                this.textBoxCriteria.Clear();
            }
            
            // Subscribers get the GetSplitMethod number, -1 included.
            if (MethodChanged != null)
            {
                this.MethodChanged(method);
            }

            this.disableEvent = false;


            // Focus moves to the criteria box so the user can type right away.
            this.textBoxCriteria.Focus();
        }


        public delegate void MethodChangedDelegate(int method);

        public event MethodChangedDelegate MethodChanged = null;

        private void redCheckBoxAreaSearch_CheckedChanged(object sender, EventArgs e)
        {
            // Same group rule as the page box: checking this one clears the other three before
            // RiseMethod runs.
            if (this.redCheckBoxAreaSearch.Checked)
            {
                this.redCheckBoxPage.Checked = false;
                this.redCheckBoxSearchPage.Checked = false;
                this.redCheckBoxChange.Checked = false;

                RiseMethod(false);
            }
            Dirty();
        }

        private void redCheckBoxSearchPage_CheckedChanged(object sender, EventArgs e)
        {
            // Same group rule: the other three are cleared, then RiseMethod reports the new
            // method.
            if (this.redCheckBoxSearchPage.Checked)
            {
                this.redCheckBoxPage.Checked = false;
                this.redCheckBoxAreaSearch.Checked = false;
                this.redCheckBoxChange.Checked = false;

                RiseMethod(false);
            }
            Dirty();

        }

        private void redCheckBoxChange_CheckedChanged(object sender, EventArgs e)
        {
            // Same group rule; RiseMethod will clear the criteria for this method.
            if (this.redCheckBoxChange.Checked)
            {
                this.redCheckBoxPage.Checked = false;
                this.redCheckBoxAreaSearch.Checked = false;
                this.redCheckBoxSearchPage.Checked = false;

                RiseMethod(false);
            }
            Dirty();
        }

        private void infoButton5_Click(object sender, EventArgs e)
        {
            info.ShowInfo(Properties.Resources.info5, infoButton5.PointToScreen(new Point(infoButton5.Width, infoButton5.Height / 2)));

        }

        private void textBoxCriteria_KeyPress(object sender, KeyPressEventArgs e)
        {
            // In page mode only digits and control characters pass: space through '/' and anything
            // above '9' are dropped, while backspace (below ' ') still works.
            if (this.redCheckBoxPage.Checked)
            {
                if ((e.KeyChar >= ' ' && e.KeyChar < '0') || e.KeyChar > '9')
                {
                    e.Handled = true;
                }
            }
        }

        public delegate void CriteriaChangedDelegate(String text);

        public event CriteriaChangedDelegate CriteriaChanged = null;

        private void textBoxCriteria_TextChanged(object sender, EventArgs e)
        {
            // Raised for every change, including those made by code such as RiseMethod or
            // LoadProfile.
            if (CriteriaChanged != null)
            {
                this.CriteriaChanged(this.textBoxCriteria.Text);
            }

            Dirty();
        }

        private void redCheckBoxCombine_CheckedChanged(object sender, EventArgs e)
        {
            // CombineChanged is raised only when the box becomes checked and only while it is
            // enabled; unchecking just marks dirty.
            if(this.redCheckBoxCombine.Checked)
            {
                if (CombineChanged != null)
                {
                    if (this.redCheckBoxCombine.Enabled)
                    {
                        this.CombineChanged();
                    }
                }
            }
            Dirty();
        }

        public delegate void CombineChangedDelegate();

        public event CombineChangedDelegate CombineChanged = null;

        public void EnableCombine(bool enable)
        {
            // A disabled box still reports its checked state through Combine.
            this.redCheckBoxCombine.Enabled = enable;
        }

        private void roundButtonSplit_Click(object sender, EventArgs e)
        {
            ((this.ParentForm as MainForm)).Split();
                        
            // After splitting all method boxes are cleared, each clearing firing its handler, and
            // the split button is disabled.
            Clear();
        }

        internal void Clear()
        {
            // Each unchecking fires the box's handler, which only marks dirty because the box is
            // no longer checked.
            this.redCheckBoxAreaSearch.Checked = false;
            this.redCheckBoxChange.Checked = false;
            this.redCheckBoxPage.Checked = false;
            this.redCheckBoxSearchPage.Checked = false;

            if (!this.redCheckBoxPage.Checked && !this.redCheckBoxSearchPage.Checked)
            {
                // With all four boxes unchecked, EnableSplit(false) disables the split button.
                this.EnableSplit(false);
            }
        }

        private void infoButton6_Click(object sender, EventArgs e)
        {
            info.ShowInfo(Properties.Resources.info6, infoButton6.PointToScreen(new Point(infoButton6.Width, infoButton6.Height / 2)));

        }

        private void infoButton7_Click(object sender, EventArgs e)
        {
            info.ShowInfo(Properties.Resources.info7, infoButton7.PointToScreen(new Point(infoButton7.Width, infoButton7.Height / 2)));
        }

        private void dateTimePickerDelayed_CloseUp(object sender, EventArgs e)
        {
            // Marks the moments right after the calendar closes; the timer ends the window about
            // 500 ms later.
            cancelDisabled = true;

            this.closeTimer.Start();
        }

        private void comboBoxGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Choosing a group only marks the profile changed; the group itself is read when the
            // profile is saved.
            this.Dirty();
        }

        private void redCheckBoxPage_MouseClick(object sender, MouseEventArgs e)
        {
            // AutoCheck is off for the method boxes, so clicks toggle them here; a click on the
            // checked box leaves no method selected, and checking fires CheckedChanged, which
            // clears the other boxes.
            if (this.redCheckBoxPage.Checked)
            {
                this.redCheckBoxPage.Checked = false;
            }
            else
            {
                this.redCheckBoxPage.Checked = true;
            }
        }

        private void redCheckBoxSearchPage_MouseClick(object sender, MouseEventArgs e)
        {
            // Manual toggle as for the page box, since AutoCheck is off.
            if (this.redCheckBoxSearchPage.Checked)
            {
                this.redCheckBoxSearchPage.Checked = false;
            }
            else
            {
                this.redCheckBoxSearchPage.Checked = true;
            }

        }

        private void redCheckBoxAreaSearch_MouseClick(object sender, MouseEventArgs e)
        {
            // Manual toggle as for the page box, since AutoCheck is off.
            if (this.redCheckBoxAreaSearch.Checked)
            {
                this.redCheckBoxAreaSearch.Checked = false;
            }
            else
            {
                this.redCheckBoxAreaSearch.Checked = true;
            }

        }

        private void redCheckBoxChange_MouseClick(object sender, MouseEventArgs e)
        {
            // Manual toggle as for the page box, since AutoCheck is off.
            if (this.redCheckBoxChange.Checked)
            {
                this.redCheckBoxChange.Checked = false;
            }
            else
            {
                this.redCheckBoxChange.Checked = true;
            }

        }

    }
}
