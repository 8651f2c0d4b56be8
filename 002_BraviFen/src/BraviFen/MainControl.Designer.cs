namespace BraviFen
{
    partial class MainControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainControl));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.comboBoxProfiles = new System.Windows.Forms.ComboBox();
            this.buttonSaveProfile = new System.Windows.Forms.Button();
            this.buttonDeleteProfile = new System.Windows.Forms.Button();
            this.buttonCopyProfile = new System.Windows.Forms.Button();
            this.textBoxSt = new System.Windows.Forms.TextBox();
            this.buttonSta = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.buttonAddAtt = new System.Windows.Forms.Button();
            this.buttonDelAtt = new System.Windows.Forms.Button();
            this.buttonUpAtt = new System.Windows.Forms.Button();
            this.buttonRenProfile = new System.Windows.Forms.Button();
            this.buttonNewProfile = new System.Windows.Forms.Button();
            this.buttonAgb = new System.Windows.Forms.Button();
            this.textBoxAgb = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.dataGridViewAtts = new System.Windows.Forms.DataGridView();
            this.PdfPath = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label4 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBoxWhite = new System.Windows.Forms.PictureBox();
            this.comboBoxGroup = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.panel5 = new System.Windows.Forms.Panel();
            this.dateTimePickerDelayed = new System.Windows.Forms.DateTimePicker();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxCriteria = new System.Windows.Forms.TextBox();
            this.toolTipInfo = new System.Windows.Forms.ToolTip(this.components);
            this.infoButton7 = new InfoButton();
            this.roundButtonSplit = new RoundButton();
            this.infoButton5 = new InfoButton();
            this.redCheckBoxCombine = new RedCheckBox();
            this.infoButton4 = new InfoButton();
            this.infoButton3 = new InfoButton();
            this.redCheckBoxChange = new RedCheckBox();
            this.redCheckBoxAreaSearch = new RedCheckBox();
            this.redCheckBoxSearchPage = new RedCheckBox();
            this.infoButton2 = new InfoButton();
            this.redCheckBoxPage = new RedCheckBox();
            this.infoButton1 = new InfoButton();
            this.checkBoxDuplex = new RedCheckBox();
            this.checkBoxColor = new RedCheckBox();
            this.checkBoxAllPages = new RedCheckBox();
            this.checkBoxAgb = new RedCheckBox();
            this.infoButton6 = new InfoButton();
            this.checkBoxSta = new RedCheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewAtts)).BeginInit();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWhite)).BeginInit();
            this.panel5.SuspendLayout();
            this.SuspendLayout();
            // 
            // comboBoxProfiles
            // 
            resources.ApplyResources(this.comboBoxProfiles, "comboBoxProfiles");
            this.comboBoxProfiles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxProfiles.FormattingEnabled = true;
            this.comboBoxProfiles.Name = "comboBoxProfiles";
            this.comboBoxProfiles.Sorted = true;
            this.comboBoxProfiles.SelectedIndexChanged += new System.EventHandler(this.comboBoxProfiles_SelectedIndexChanged);
            // 
            // buttonSaveProfile
            // 
            resources.ApplyResources(this.buttonSaveProfile, "buttonSaveProfile");
            this.buttonSaveProfile.Name = "buttonSaveProfile";
            this.toolTip1.SetToolTip(this.buttonSaveProfile, resources.GetString("buttonSaveProfile.ToolTip"));
            this.buttonSaveProfile.UseVisualStyleBackColor = true;
            this.buttonSaveProfile.Click += new System.EventHandler(this.buttonSaveProfile_Click);
            // 
            // buttonDeleteProfile
            // 
            resources.ApplyResources(this.buttonDeleteProfile, "buttonDeleteProfile");
            this.buttonDeleteProfile.Name = "buttonDeleteProfile";
            this.toolTip1.SetToolTip(this.buttonDeleteProfile, resources.GetString("buttonDeleteProfile.ToolTip"));
            this.buttonDeleteProfile.UseVisualStyleBackColor = true;
            this.buttonDeleteProfile.Click += new System.EventHandler(this.buttonDeleteProfile_Click);
            // 
            // buttonCopyProfile
            // 
            resources.ApplyResources(this.buttonCopyProfile, "buttonCopyProfile");
            this.buttonCopyProfile.Name = "buttonCopyProfile";
            this.toolTip1.SetToolTip(this.buttonCopyProfile, resources.GetString("buttonCopyProfile.ToolTip"));
            this.buttonCopyProfile.UseVisualStyleBackColor = true;
            this.buttonCopyProfile.Click += new System.EventHandler(this.buttonCopyProfile_Click);
            // 
            // textBoxSt
            // 
            this.textBoxSt.AllowDrop = true;
            resources.ApplyResources(this.textBoxSt, "textBoxSt");
            this.textBoxSt.Name = "textBoxSt";
            this.textBoxSt.ReadOnly = true;
            this.textBoxSt.TextChanged += new System.EventHandler(this.textBoxSt_TextChanged);
            this.textBoxSt.DragDrop += new System.Windows.Forms.DragEventHandler(this.textBoxSt_DragDrop);
            this.textBoxSt.DragEnter += new System.Windows.Forms.DragEventHandler(this.textBoxSt_DragEnter);
            // 
            // buttonSta
            // 
            resources.ApplyResources(this.buttonSta, "buttonSta");
            this.buttonSta.Name = "buttonSta";
            this.buttonSta.UseVisualStyleBackColor = true;
            this.buttonSta.Click += new System.EventHandler(this.buttonSta_Click);
            // 
            // toolTip1
            // 
            this.toolTip1.AutomaticDelay = 1000;
            this.toolTip1.IsBalloon = true;
            // 
            // buttonAddAtt
            // 
            resources.ApplyResources(this.buttonAddAtt, "buttonAddAtt");
            this.buttonAddAtt.Name = "buttonAddAtt";
            this.toolTip1.SetToolTip(this.buttonAddAtt, resources.GetString("buttonAddAtt.ToolTip"));
            this.buttonAddAtt.UseVisualStyleBackColor = true;
            this.buttonAddAtt.Click += new System.EventHandler(this.buttonAddAtt_Click);
            // 
            // buttonDelAtt
            // 
            resources.ApplyResources(this.buttonDelAtt, "buttonDelAtt");
            this.buttonDelAtt.Name = "buttonDelAtt";
            this.toolTip1.SetToolTip(this.buttonDelAtt, resources.GetString("buttonDelAtt.ToolTip"));
            this.buttonDelAtt.UseVisualStyleBackColor = true;
            this.buttonDelAtt.Click += new System.EventHandler(this.buttonDelAtt_Click);
            // 
            // buttonUpAtt
            // 
            resources.ApplyResources(this.buttonUpAtt, "buttonUpAtt");
            this.buttonUpAtt.Name = "buttonUpAtt";
            this.toolTip1.SetToolTip(this.buttonUpAtt, resources.GetString("buttonUpAtt.ToolTip"));
            this.buttonUpAtt.UseVisualStyleBackColor = true;
            this.buttonUpAtt.Click += new System.EventHandler(this.buttonUpAtt_Click);
            // 
            // buttonRenProfile
            // 
            resources.ApplyResources(this.buttonRenProfile, "buttonRenProfile");
            this.buttonRenProfile.Name = "buttonRenProfile";
            this.toolTip1.SetToolTip(this.buttonRenProfile, resources.GetString("buttonRenProfile.ToolTip"));
            this.buttonRenProfile.UseVisualStyleBackColor = true;
            this.buttonRenProfile.Click += new System.EventHandler(this.buttonRenProfile_Click);
            // 
            // buttonNewProfile
            // 
            resources.ApplyResources(this.buttonNewProfile, "buttonNewProfile");
            this.buttonNewProfile.Name = "buttonNewProfile";
            this.toolTip1.SetToolTip(this.buttonNewProfile, resources.GetString("buttonNewProfile.ToolTip"));
            this.buttonNewProfile.UseVisualStyleBackColor = true;
            this.buttonNewProfile.Click += new System.EventHandler(this.buttonNewProfile_Click);
            // 
            // buttonAgb
            // 
            resources.ApplyResources(this.buttonAgb, "buttonAgb");
            this.buttonAgb.Name = "buttonAgb";
            this.buttonAgb.UseVisualStyleBackColor = true;
            this.buttonAgb.Click += new System.EventHandler(this.buttonAgb_Click);
            // 
            // textBoxAgb
            // 
            this.textBoxAgb.AllowDrop = true;
            resources.ApplyResources(this.textBoxAgb, "textBoxAgb");
            this.textBoxAgb.Name = "textBoxAgb";
            this.textBoxAgb.ReadOnly = true;
            this.textBoxAgb.TextChanged += new System.EventHandler(this.textBoxAgb_TextChanged);
            this.textBoxAgb.DragDrop += new System.Windows.Forms.DragEventHandler(this.textBoxAgb_DragDrop);
            this.textBoxAgb.DragEnter += new System.Windows.Forms.DragEventHandler(this.textBoxAgb_DragEnter);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // dataGridViewAtts
            // 
            this.dataGridViewAtts.AllowDrop = true;
            this.dataGridViewAtts.AllowUserToAddRows = false;
            this.dataGridViewAtts.AllowUserToDeleteRows = false;
            this.dataGridViewAtts.AllowUserToOrderColumns = true;
            this.dataGridViewAtts.AllowUserToResizeColumns = false;
            this.dataGridViewAtts.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dataGridViewAtts, "dataGridViewAtts");
            this.dataGridViewAtts.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridViewAtts.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewAtts.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewAtts.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewAtts.ColumnHeadersVisible = false;
            this.dataGridViewAtts.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.PdfPath});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewAtts.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridViewAtts.MultiSelect = false;
            this.dataGridViewAtts.Name = "dataGridViewAtts";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewAtts.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridViewAtts.RowHeadersVisible = false;
            this.dataGridViewAtts.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewAtts.SelectionChanged += new System.EventHandler(this.dataGridViewAtts_SelectionChanged);
            this.dataGridViewAtts.DragDrop += new System.Windows.Forms.DragEventHandler(this.dataGridViewAtts_DragDrop);
            this.dataGridViewAtts.DragEnter += new System.Windows.Forms.DragEventHandler(this.dataGridViewAtts_DragEnter);
            // 
            // PdfPath
            // 
            this.PdfPath.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.PdfPath, "PdfPath");
            this.PdfPath.Name = "PdfPath";
            this.PdfPath.ReadOnly = true;
            this.PdfPath.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.PdfPath.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackColor = System.Drawing.SystemColors.Control;
            this.panel2.Controls.Add(this.infoButton6);
            this.panel2.Controls.Add(this.textBoxSt);
            this.panel2.Controls.Add(this.buttonSta);
            this.panel2.Controls.Add(this.checkBoxSta);
            this.panel2.Name = "panel2";
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.BackColor = System.Drawing.SystemColors.Control;
            this.panel3.Controls.Add(this.textBoxAgb);
            this.panel3.Controls.Add(this.buttonAgb);
            this.panel3.Controls.Add(this.checkBoxAllPages);
            this.panel3.Controls.Add(this.checkBoxAgb);
            this.panel3.Name = "panel3";
            // 
            // panel4
            // 
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.BackColor = System.Drawing.SystemColors.Control;
            this.panel4.Controls.Add(this.checkBoxDuplex);
            this.panel4.Controls.Add(this.checkBoxColor);
            this.panel4.Controls.Add(this.label10);
            this.panel4.Name = "panel4";
            // 
            // panel6
            // 
            resources.ApplyResources(this.panel6, "panel6");
            this.panel6.BackColor = System.Drawing.SystemColors.Control;
            this.panel6.Controls.Add(this.dataGridViewAtts);
            this.panel6.Controls.Add(this.buttonAddAtt);
            this.panel6.Controls.Add(this.label1);
            this.panel6.Controls.Add(this.buttonDelAtt);
            this.panel6.Controls.Add(this.buttonUpAtt);
            this.panel6.Name = "panel6";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Controls.Add(this.pictureBoxWhite);
            this.panel1.Controls.Add(this.comboBoxGroup);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.buttonNewProfile);
            this.panel1.Controls.Add(this.buttonRenProfile);
            this.panel1.Controls.Add(this.comboBoxProfiles);
            this.panel1.Controls.Add(this.buttonSaveProfile);
            this.panel1.Controls.Add(this.buttonCopyProfile);
            this.panel1.Controls.Add(this.buttonDeleteProfile);
            this.panel1.Controls.Add(this.label4);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // pictureBoxWhite
            // 
            resources.ApplyResources(this.pictureBoxWhite, "pictureBoxWhite");
            this.pictureBoxWhite.BackColor = System.Drawing.SystemColors.Window;
            this.pictureBoxWhite.Name = "pictureBoxWhite";
            this.pictureBoxWhite.TabStop = false;
            // 
            // comboBoxGroup
            // 
            resources.ApplyResources(this.comboBoxGroup, "comboBoxGroup");
            this.comboBoxGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxGroup.FormattingEnabled = true;
            this.comboBoxGroup.Name = "comboBoxGroup";
            this.comboBoxGroup.Sorted = true;
            this.comboBoxGroup.SelectedIndexChanged += new System.EventHandler(this.comboBoxGroup_SelectedIndexChanged);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // panel5
            // 
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.BackColor = System.Drawing.SystemColors.Control;
            this.panel5.Controls.Add(this.infoButton7);
            this.panel5.Controls.Add(this.dateTimePickerDelayed);
            this.panel5.Controls.Add(this.label3);
            this.panel5.Controls.Add(this.roundButtonSplit);
            this.panel5.Controls.Add(this.infoButton5);
            this.panel5.Controls.Add(this.label2);
            this.panel5.Controls.Add(this.textBoxCriteria);
            this.panel5.Controls.Add(this.redCheckBoxCombine);
            this.panel5.Controls.Add(this.infoButton4);
            this.panel5.Controls.Add(this.infoButton3);
            this.panel5.Controls.Add(this.redCheckBoxChange);
            this.panel5.Controls.Add(this.redCheckBoxAreaSearch);
            this.panel5.Controls.Add(this.redCheckBoxSearchPage);
            this.panel5.Controls.Add(this.infoButton2);
            this.panel5.Controls.Add(this.redCheckBoxPage);
            this.panel5.Controls.Add(this.infoButton1);
            this.panel5.Name = "panel5";
            // 
            // dateTimePickerDelayed
            // 
            resources.ApplyResources(this.dateTimePickerDelayed, "dateTimePickerDelayed");
            this.dateTimePickerDelayed.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePickerDelayed.Name = "dateTimePickerDelayed";
            this.dateTimePickerDelayed.CloseUp += new System.EventHandler(this.dateTimePickerDelayed_CloseUp);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // textBoxCriteria
            // 
            this.textBoxCriteria.AllowDrop = true;
            resources.ApplyResources(this.textBoxCriteria, "textBoxCriteria");
            this.textBoxCriteria.Name = "textBoxCriteria";
            this.textBoxCriteria.TextChanged += new System.EventHandler(this.textBoxCriteria_TextChanged);
            this.textBoxCriteria.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxCriteria_KeyPress);
            // 
            // toolTipInfo
            // 
            this.toolTipInfo.IsBalloon = true;
            // 
            // infoButton7
            // 
            resources.ApplyResources(this.infoButton7, "infoButton7");
            this.infoButton7.Name = "infoButton7";
            this.infoButton7.UseVisualStyleBackColor = true;
            this.infoButton7.Click += new System.EventHandler(this.infoButton7_Click);
            // 
            // roundButtonSplit
            // 
            resources.ApplyResources(this.roundButtonSplit, "roundButtonSplit");
            this.roundButtonSplit.FaceColor = System.Drawing.Color.FromArgb(60, 160, 81);
            this.roundButtonSplit.ForeColor = System.Drawing.Color.White;
            this.roundButtonSplit.HoverColor = System.Drawing.Color.FromArgb(80, 180, 100);
            this.roundButtonSplit.ImageOffset = new System.Drawing.Point(0, 0);
            this.roundButtonSplit.Name = "roundButtonSplit";
            this.roundButtonSplit.UseVisualStyleBackColor = false;
            this.roundButtonSplit.Click += new System.EventHandler(this.roundButtonSplit_Click);
            // 
            // infoButton5
            // 
            resources.ApplyResources(this.infoButton5, "infoButton5");
            this.infoButton5.Name = "infoButton5";
            this.infoButton5.UseVisualStyleBackColor = true;
            this.infoButton5.Click += new System.EventHandler(this.infoButton5_Click);
            // 
            // redCheckBoxCombine
            // 
            resources.ApplyResources(this.redCheckBoxCombine, "redCheckBoxCombine");
            this.redCheckBoxCombine.Name = "redCheckBoxCombine";
            this.redCheckBoxCombine.Radio = false;
            this.redCheckBoxCombine.UseVisualStyleBackColor = true;
            this.redCheckBoxCombine.CheckedChanged += new System.EventHandler(this.redCheckBoxCombine_CheckedChanged);
            // 
            // infoButton4
            // 
            resources.ApplyResources(this.infoButton4, "infoButton4");
            this.infoButton4.Name = "infoButton4";
            this.infoButton4.UseVisualStyleBackColor = true;
            this.infoButton4.Click += new System.EventHandler(this.infoButton4_Click);
            // 
            // infoButton3
            // 
            resources.ApplyResources(this.infoButton3, "infoButton3");
            this.infoButton3.Name = "infoButton3";
            this.infoButton3.UseVisualStyleBackColor = true;
            this.infoButton3.Click += new System.EventHandler(this.infoButton3_Click);
            // 
            // redCheckBoxChange
            // 
            this.redCheckBoxChange.AutoCheck = false;
            resources.ApplyResources(this.redCheckBoxChange, "redCheckBoxChange");
            this.redCheckBoxChange.Name = "redCheckBoxChange";
            this.redCheckBoxChange.Radio = true;
            this.redCheckBoxChange.UseVisualStyleBackColor = true;
            this.redCheckBoxChange.CheckedChanged += new System.EventHandler(this.redCheckBoxChange_CheckedChanged);
            this.redCheckBoxChange.MouseClick += new System.Windows.Forms.MouseEventHandler(this.redCheckBoxChange_MouseClick);
            // 
            // redCheckBoxAreaSearch
            // 
            this.redCheckBoxAreaSearch.AutoCheck = false;
            resources.ApplyResources(this.redCheckBoxAreaSearch, "redCheckBoxAreaSearch");
            this.redCheckBoxAreaSearch.Name = "redCheckBoxAreaSearch";
            this.redCheckBoxAreaSearch.Radio = true;
            this.redCheckBoxAreaSearch.UseVisualStyleBackColor = true;
            this.redCheckBoxAreaSearch.CheckedChanged += new System.EventHandler(this.redCheckBoxAreaSearch_CheckedChanged);
            this.redCheckBoxAreaSearch.MouseClick += new System.Windows.Forms.MouseEventHandler(this.redCheckBoxAreaSearch_MouseClick);
            // 
            // redCheckBoxSearchPage
            // 
            this.redCheckBoxSearchPage.AutoCheck = false;
            resources.ApplyResources(this.redCheckBoxSearchPage, "redCheckBoxSearchPage");
            this.redCheckBoxSearchPage.Name = "redCheckBoxSearchPage";
            this.redCheckBoxSearchPage.Radio = true;
            this.redCheckBoxSearchPage.UseVisualStyleBackColor = true;
            this.redCheckBoxSearchPage.CheckedChanged += new System.EventHandler(this.redCheckBoxSearchPage_CheckedChanged);
            this.redCheckBoxSearchPage.MouseClick += new System.Windows.Forms.MouseEventHandler(this.redCheckBoxSearchPage_MouseClick);
            // 
            // infoButton2
            // 
            resources.ApplyResources(this.infoButton2, "infoButton2");
            this.infoButton2.Name = "infoButton2";
            this.infoButton2.UseVisualStyleBackColor = true;
            this.infoButton2.Click += new System.EventHandler(this.infoButton2_Click);
            // 
            // redCheckBoxPage
            // 
            this.redCheckBoxPage.AutoCheck = false;
            resources.ApplyResources(this.redCheckBoxPage, "redCheckBoxPage");
            this.redCheckBoxPage.Name = "redCheckBoxPage";
            this.redCheckBoxPage.Radio = true;
            this.redCheckBoxPage.UseVisualStyleBackColor = true;
            this.redCheckBoxPage.CheckedChanged += new System.EventHandler(this.redCheckBoxPage_CheckedChanged);
            this.redCheckBoxPage.MouseClick += new System.Windows.Forms.MouseEventHandler(this.redCheckBoxPage_MouseClick);
            // 
            // infoButton1
            // 
            resources.ApplyResources(this.infoButton1, "infoButton1");
            this.infoButton1.Name = "infoButton1";
            this.infoButton1.UseVisualStyleBackColor = true;
            this.infoButton1.Click += new System.EventHandler(this.infoButton1_Click);
            // 
            // checkBoxDuplex
            // 
            resources.ApplyResources(this.checkBoxDuplex, "checkBoxDuplex");
            this.checkBoxDuplex.Name = "checkBoxDuplex";
            this.checkBoxDuplex.Radio = false;
            this.checkBoxDuplex.UseVisualStyleBackColor = true;
            this.checkBoxDuplex.CheckedChanged += new System.EventHandler(this.checkBoxDuplex_CheckedChanged);
            // 
            // checkBoxColor
            // 
            resources.ApplyResources(this.checkBoxColor, "checkBoxColor");
            this.checkBoxColor.Name = "checkBoxColor";
            this.checkBoxColor.Radio = false;
            this.checkBoxColor.UseVisualStyleBackColor = true;
            this.checkBoxColor.CheckedChanged += new System.EventHandler(this.checkBoxColor_CheckedChanged);
            // 
            // checkBoxAllPages
            // 
            resources.ApplyResources(this.checkBoxAllPages, "checkBoxAllPages");
            this.checkBoxAllPages.Name = "checkBoxAllPages";
            this.checkBoxAllPages.Radio = false;
            this.checkBoxAllPages.UseVisualStyleBackColor = true;
            this.checkBoxAllPages.CheckedChanged += new System.EventHandler(this.checkBoxAllPages_CheckedChanged);
            // 
            // checkBoxAgb
            // 
            resources.ApplyResources(this.checkBoxAgb, "checkBoxAgb");
            this.checkBoxAgb.Name = "checkBoxAgb";
            this.checkBoxAgb.Radio = false;
            this.checkBoxAgb.UseVisualStyleBackColor = true;
            this.checkBoxAgb.CheckedChanged += new System.EventHandler(this.checkBoxAgb_CheckedChanged);
            // 
            // infoButton6
            // 
            resources.ApplyResources(this.infoButton6, "infoButton6");
            this.infoButton6.Name = "infoButton6";
            this.infoButton6.UseVisualStyleBackColor = true;
            this.infoButton6.Click += new System.EventHandler(this.infoButton6_Click);
            // 
            // checkBoxSta
            // 
            resources.ApplyResources(this.checkBoxSta, "checkBoxSta");
            this.checkBoxSta.Name = "checkBoxSta";
            this.checkBoxSta.Radio = false;
            this.checkBoxSta.UseVisualStyleBackColor = true;
            this.checkBoxSta.CheckedChanged += new System.EventHandler(this.checkBoxSta_CheckedChanged);
            // 
            // MainControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panel5);
            this.Controls.Add(this.panel6);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "MainControl";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewAtts)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWhite)).EndInit();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.ResumeLayout(false);
        }

        private RedCheckBox checkBoxDuplex;
        private RedCheckBox checkBoxColor;
        private System.Windows.Forms.ComboBox comboBoxProfiles;
        private System.Windows.Forms.Button buttonSaveProfile;
        private System.Windows.Forms.Button buttonDeleteProfile;
        private System.Windows.Forms.Button buttonCopyProfile;
        private System.Windows.Forms.TextBox textBoxSt;
        private System.Windows.Forms.Button buttonSta;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button buttonAgb;
        private System.Windows.Forms.TextBox textBoxAgb;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DataGridView dataGridViewAtts;
        private System.Windows.Forms.DataGridViewTextBoxColumn PdfPath;
        private System.Windows.Forms.Button buttonAddAtt;
        private System.Windows.Forms.Button buttonDelAtt;
        private System.Windows.Forms.Button buttonUpAtt;
        private RedCheckBox checkBoxAgb;
        private RedCheckBox checkBoxAllPages;
        private RedCheckBox checkBoxSta;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Button buttonRenProfile;
        private System.Windows.Forms.Button buttonNewProfile;
        private System.Windows.Forms.Panel panel1;
        private InfoButton infoButton1;
        private System.Windows.Forms.ToolTip toolTipInfo;
        private System.Windows.Forms.Panel panel5;
        private RedCheckBox redCheckBoxChange;
        private RedCheckBox redCheckBoxAreaSearch;
        private RedCheckBox redCheckBoxSearchPage;
        private InfoButton infoButton2;
        private RedCheckBox redCheckBoxPage;
        private System.Windows.Forms.TextBox textBoxCriteria;
        private RedCheckBox redCheckBoxCombine;
        private InfoButton infoButton4;
        private InfoButton infoButton3;
        private System.Windows.Forms.Label label2;
        private InfoButton infoButton5;
        private RoundButton roundButtonSplit;
        private InfoButton infoButton6;
        private System.Windows.Forms.DateTimePicker dateTimePickerDelayed;
        private System.Windows.Forms.Label label3;
        private InfoButton infoButton7;
        private System.Windows.Forms.ComboBox comboBoxGroup;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.PictureBox pictureBoxWhite;
    }
}
