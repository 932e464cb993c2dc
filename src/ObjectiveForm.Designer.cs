namespace NMRObjective
{
    partial class ObjectiveForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ObjectiveForm));
            this.topSplitContainer = new System.Windows.Forms.SplitContainer();
            this.menuPanel = new System.Windows.Forms.Panel();
            this.mapDirectoryLabel = new System.Windows.Forms.Label();
            this.mapLocationTextBox = new System.Windows.Forms.TextBox();
            this.mapBrowseButton = new System.Windows.Forms.Button();
            this.unlinkButton = new System.Windows.Forms.Button();
            this.saveButton = new System.Windows.Forms.Button();
            this.openButton = new System.Windows.Forms.Button();
            this.bottomSplitContainer = new System.Windows.Forms.SplitContainer();
            this.workspacePanel = new System.Windows.Forms.Panel();
            this.quickViewPanel = new System.Windows.Forms.Panel();
            this.objDescriptionTextBox = new System.Windows.Forms.TextBox();
            this.antiVisgroupLabelContent = new System.Windows.Forms.Label();
            this.objNameLabelContent = new System.Windows.Forms.Label();
            this.objNameLabel = new System.Windows.Forms.Label();
            this.objDescriptionLabel = new System.Windows.Forms.Label();
            this.hasAntiLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.topSplitContainer.Panel1.SuspendLayout();
            this.topSplitContainer.Panel2.SuspendLayout();
            this.topSplitContainer.SuspendLayout();
            this.menuPanel.SuspendLayout();
            this.bottomSplitContainer.Panel1.SuspendLayout();
            this.bottomSplitContainer.Panel2.SuspendLayout();
            this.bottomSplitContainer.SuspendLayout();
            this.quickViewPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // topSplitContainer
            // 
            this.topSplitContainer.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.topSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.topSplitContainer.IsSplitterFixed = true;
            this.topSplitContainer.Location = new System.Drawing.Point(0, 0);
            this.topSplitContainer.Name = "topSplitContainer";
            this.topSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // topSplitContainer.Panel1
            // 
            this.topSplitContainer.Panel1.Controls.Add(this.menuPanel);
            // 
            // topSplitContainer.Panel2
            // 
            this.topSplitContainer.Panel2.Controls.Add(this.bottomSplitContainer);
            this.topSplitContainer.Size = new System.Drawing.Size(836, 459);
            this.topSplitContainer.SplitterDistance = 25;
            this.topSplitContainer.SplitterWidth = 2;
            this.topSplitContainer.TabIndex = 0;
            // 
            // menuPanel
            // 
            this.menuPanel.BackColor = System.Drawing.SystemColors.Control;
            this.menuPanel.Controls.Add(this.mapDirectoryLabel);
            this.menuPanel.Controls.Add(this.mapLocationTextBox);
            this.menuPanel.Controls.Add(this.mapBrowseButton);
            this.menuPanel.Controls.Add(this.unlinkButton);
            this.menuPanel.Controls.Add(this.saveButton);
            this.menuPanel.Controls.Add(this.openButton);
            this.menuPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.menuPanel.Location = new System.Drawing.Point(0, 0);
            this.menuPanel.Name = "menuPanel";
            this.menuPanel.Size = new System.Drawing.Size(836, 25);
            this.menuPanel.TabIndex = 0;
            // 
            // mapDirectoryLabel
            // 
            this.mapDirectoryLabel.AutoSize = true;
            this.mapDirectoryLabel.Location = new System.Drawing.Point(364, 6);
            this.mapDirectoryLabel.Name = "mapDirectoryLabel";
            this.mapDirectoryLabel.Size = new System.Drawing.Size(76, 13);
            this.mapDirectoryLabel.TabIndex = 5;
            this.mapDirectoryLabel.Text = "Map Directory:";
            this.mapDirectoryLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // mapLocationTextBox
            // 
            this.mapLocationTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::NMRObjective.Properties.Settings.Default, "OutputDirectory", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.mapLocationTextBox.Enabled = false;
            this.mapLocationTextBox.Location = new System.Drawing.Point(446, 2);
            this.mapLocationTextBox.Name = "mapLocationTextBox";
            this.mapLocationTextBox.Size = new System.Drawing.Size(357, 20);
            this.mapLocationTextBox.TabIndex = 4;
            this.mapLocationTextBox.Text = global::NMRObjective.Properties.Settings.Default.OutputDirectory;
            // 
            // mapBrowseButton
            // 
            this.mapBrowseButton.Location = new System.Drawing.Point(809, 2);
            this.mapBrowseButton.Name = "mapBrowseButton";
            this.mapBrowseButton.Size = new System.Drawing.Size(24, 20);
            this.mapBrowseButton.TabIndex = 3;
            this.mapBrowseButton.Text = "...";
            this.mapBrowseButton.UseVisualStyleBackColor = true;
            this.mapBrowseButton.Click += new System.EventHandler(this.mapBrowseButton_Click);
            // 
            // unlinkButton
            // 
            this.unlinkButton.Enabled = false;
            this.unlinkButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.unlinkButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.unlinkButton.Location = new System.Drawing.Point(63, 1);
            this.unlinkButton.Name = "unlinkButton";
            this.unlinkButton.Size = new System.Drawing.Size(60, 23);
            this.unlinkButton.TabIndex = 2;
            this.unlinkButton.Text = "Unlink";
            this.unlinkButton.UseVisualStyleBackColor = true;
            this.unlinkButton.Click += new System.EventHandler(this.unlinkButton_Click);
            // 
            // saveButton
            // 
            this.saveButton.Enabled = false;
            this.saveButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.saveButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.saveButton.Image = global::NMRObjective.Properties.Resources.save;
            this.saveButton.Location = new System.Drawing.Point(34, 1);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(23, 23);
            this.saveButton.TabIndex = 1;
            this.saveButton.UseVisualStyleBackColor = true;
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // openButton
            // 
            this.openButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.openButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.openButton.Image = global::NMRObjective.Properties.Resources.open;
            this.openButton.Location = new System.Drawing.Point(5, 1);
            this.openButton.Name = "openButton";
            this.openButton.Size = new System.Drawing.Size(23, 23);
            this.openButton.TabIndex = 0;
            this.openButton.UseVisualStyleBackColor = true;
            this.openButton.Click += new System.EventHandler(this.openButton_Click);
            // 
            // bottomSplitContainer
            // 
            this.bottomSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bottomSplitContainer.Location = new System.Drawing.Point(0, 0);
            this.bottomSplitContainer.Name = "bottomSplitContainer";
            this.bottomSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // bottomSplitContainer.Panel1
            // 
            this.bottomSplitContainer.Panel1.Controls.Add(this.workspacePanel);
            // 
            // bottomSplitContainer.Panel2
            // 
            this.bottomSplitContainer.Panel2.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.bottomSplitContainer.Panel2.Controls.Add(this.quickViewPanel);
            this.bottomSplitContainer.Size = new System.Drawing.Size(836, 432);
            this.bottomSplitContainer.SplitterDistance = 359;
            this.bottomSplitContainer.SplitterWidth = 2;
            this.bottomSplitContainer.TabIndex = 0;
            // 
            // workspacePanel
            // 
            this.workspacePanel.BackColor = System.Drawing.SystemColors.ControlDark;
            this.workspacePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.workspacePanel.Location = new System.Drawing.Point(0, 0);
            this.workspacePanel.Name = "workspacePanel";
            this.workspacePanel.Size = new System.Drawing.Size(836, 359);
            this.workspacePanel.TabIndex = 0;
            this.workspacePanel.Paint += new System.Windows.Forms.PaintEventHandler(this.workspacePanel_Paint);
            this.workspacePanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.workspacePanel_MouseDown);
            this.workspacePanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.workspacePanel_MouseMove);
            this.workspacePanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.workspacePanel_MouseUp);
            // 
            // quickViewPanel
            // 
            this.quickViewPanel.Controls.Add(this.objDescriptionTextBox);
            this.quickViewPanel.Controls.Add(this.antiVisgroupLabelContent);
            this.quickViewPanel.Controls.Add(this.objNameLabelContent);
            this.quickViewPanel.Controls.Add(this.objNameLabel);
            this.quickViewPanel.Controls.Add(this.objDescriptionLabel);
            this.quickViewPanel.Controls.Add(this.hasAntiLabel);
            this.quickViewPanel.Controls.Add(this.label1);
            this.quickViewPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.quickViewPanel.Location = new System.Drawing.Point(0, 0);
            this.quickViewPanel.Name = "quickViewPanel";
            this.quickViewPanel.Size = new System.Drawing.Size(836, 71);
            this.quickViewPanel.TabIndex = 0;
            // 
            // objDescriptionTextBox
            // 
            this.objDescriptionTextBox.Enabled = false;
            this.objDescriptionTextBox.Location = new System.Drawing.Point(125, 26);
            this.objDescriptionTextBox.Name = "objDescriptionTextBox";
            this.objDescriptionTextBox.Size = new System.Drawing.Size(259, 20);
            this.objDescriptionTextBox.TabIndex = 6;
            this.objDescriptionTextBox.TextChanged += new System.EventHandler(this.objDescriptionTextBox_TextChanged);
            // 
            // antiVisgroupLabelContent
            // 
            this.antiVisgroupLabelContent.AutoSize = true;
            this.antiVisgroupLabelContent.Location = new System.Drawing.Point(125, 48);
            this.antiVisgroupLabelContent.Name = "antiVisgroupLabelContent";
            this.antiVisgroupLabelContent.Size = new System.Drawing.Size(0, 13);
            this.antiVisgroupLabelContent.TabIndex = 5;
            // 
            // objNameLabelContent
            // 
            this.objNameLabelContent.AutoSize = true;
            this.objNameLabelContent.Location = new System.Drawing.Point(125, 11);
            this.objNameLabelContent.Name = "objNameLabelContent";
            this.objNameLabelContent.Size = new System.Drawing.Size(0, 13);
            this.objNameLabelContent.TabIndex = 4;
            // 
            // objNameLabel
            // 
            this.objNameLabel.AutoSize = true;
            this.objNameLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.objNameLabel.Location = new System.Drawing.Point(75, 11);
            this.objNameLabel.Name = "objNameLabel";
            this.objNameLabel.Size = new System.Drawing.Size(43, 13);
            this.objNameLabel.TabIndex = 3;
            this.objNameLabel.Text = "Name:";
            // 
            // objDescriptionLabel
            // 
            this.objDescriptionLabel.AutoSize = true;
            this.objDescriptionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.objDescriptionLabel.Location = new System.Drawing.Point(43, 30);
            this.objDescriptionLabel.Name = "objDescriptionLabel";
            this.objDescriptionLabel.Size = new System.Drawing.Size(75, 13);
            this.objDescriptionLabel.TabIndex = 2;
            this.objDescriptionLabel.Text = "Description:";
            // 
            // hasAntiLabel
            // 
            this.hasAntiLabel.AutoSize = true;
            this.hasAntiLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.hasAntiLabel.Location = new System.Drawing.Point(6, 49);
            this.hasAntiLabel.Name = "hasAntiLabel";
            this.hasAntiLabel.Size = new System.Drawing.Size(112, 13);
            this.hasAntiLabel.TabIndex = 1;
            this.hasAntiLabel.Text = "Has Anti-Visgroup:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(380, 1);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(76, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "Quick Info";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // folderBrowserDialog1
            // 
            this.folderBrowserDialog1.Description = "Please select the directory where your NMRiH maps are stored.";
            this.folderBrowserDialog1.RootFolder = System.Environment.SpecialFolder.MyComputer;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            this.openFileDialog1.Filter = "VMF Files|*.vmf";
            // 
            // ObjectiveForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(836, 459);
            this.Controls.Add(this.topSplitContainer);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "ObjectiveForm";
            this.Text = "NMRiH Objective Tool";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ObjectiveForm_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ObjectiveForm_KeyDown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ObjectiveForm_KeyUp);
            this.topSplitContainer.Panel1.ResumeLayout(false);
            this.topSplitContainer.Panel2.ResumeLayout(false);
            this.topSplitContainer.ResumeLayout(false);
            this.menuPanel.ResumeLayout(false);
            this.menuPanel.PerformLayout();
            this.bottomSplitContainer.Panel1.ResumeLayout(false);
            this.bottomSplitContainer.Panel2.ResumeLayout(false);
            this.bottomSplitContainer.ResumeLayout(false);
            this.quickViewPanel.ResumeLayout(false);
            this.quickViewPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer topSplitContainer;
        private System.Windows.Forms.Panel menuPanel;
        private System.Windows.Forms.SplitContainer bottomSplitContainer;
        private System.Windows.Forms.Panel workspacePanel;
        private System.Windows.Forms.Panel quickViewPanel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox objDescriptionTextBox;
        private System.Windows.Forms.Label antiVisgroupLabelContent;
        private System.Windows.Forms.Label objNameLabelContent;
        private System.Windows.Forms.Label objNameLabel;
        private System.Windows.Forms.Label objDescriptionLabel;
        private System.Windows.Forms.Label hasAntiLabel;
        private System.Windows.Forms.Button openButton;
        private System.Windows.Forms.Button saveButton;
        private System.Windows.Forms.Button unlinkButton;
        private System.Windows.Forms.TextBox mapLocationTextBox;
        private System.Windows.Forms.Button mapBrowseButton;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.Label mapDirectoryLabel;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
    }
}
