using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RiftCombatLogParser
{
    partial class MainWindow
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button buttonParse;
        private System.Windows.Forms.RichTextBox RichTextBox1;
        private System.Windows.Forms.Button buttonClear;
        private System.Windows.Forms.Label ParseError;
        private System.Windows.Forms.Button buttonCopy;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage General;
        private System.Windows.Forms.TabPage Details;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.TreeView treeView1;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            buttonParse = new Button();
            RichTextBox1 = new RichTextBox();
            buttonClear = new Button();
            ParseError = new Label();
            buttonCopy = new Button();
            tabControl1 = new TabControl();
            General = new TabPage();
            Details = new TabPage();
            listView1 = new ListView();
            treeView1 = new TreeView();
            tabControl1.SuspendLayout();
            General.SuspendLayout();
            Details.SuspendLayout();
            SuspendLayout();
            // 
            // buttonParse
            // 
            buttonParse.Location = new Point(832, 870);
            buttonParse.Name = "buttonParse";
            buttonParse.Size = new Size(90, 30);
            buttonParse.TabIndex = 0;
            buttonParse.Text = "Parse";
            buttonParse.UseVisualStyleBackColor = true;
            buttonParse.Click += new System.EventHandler(buttonParse_Click);
            // 
            // RichTextBox1
            // 
            RichTextBox1.BackColor = SystemColors.ControlLightLight;
            RichTextBox1.Font = new Font("Courier New", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            RichTextBox1.Location = new Point(6, 6);
            RichTextBox1.Name = "RichTextBox1";
            RichTextBox1.ReadOnly = true;
            RichTextBox1.Size = new Size(890, 814);
            RichTextBox1.TabIndex = 1;
            RichTextBox1.Text = "";
            // 
            // buttonClear
            // 
            buttonClear.Location = new Point(12, 870);
            buttonClear.Name = "buttonClear";
            buttonClear.Size = new Size(90, 30);
            buttonClear.TabIndex = 2;
            buttonClear.Text = "Clear";
            buttonClear.UseVisualStyleBackColor = true;
            buttonClear.Click += new System.EventHandler(buttonClear_Click);
            // 
            // ParseError
            // 
            ParseError.AutoSize = true;
            ParseError.ForeColor = Color.Red;
            ParseError.Location = new Point(767, 879);
            ParseError.Name = "ParseError";
            ParseError.Size = new Size(59, 13);
            ParseError.TabIndex = 3;
            ParseError.Text = "Parse Error";
            // 
            // buttonCopy
            // 
            buttonCopy.Location = new Point(108, 870);
            buttonCopy.Name = "buttonCopy";
            buttonCopy.Size = new Size(90, 30);
            buttonCopy.TabIndex = 4;
            buttonCopy.Text = "Copy";
            buttonCopy.UseVisualStyleBackColor = true;
            buttonCopy.Click += new System.EventHandler(buttonCopy_Click);
            // 
            // tabControl1
            // 
            tabControl1.Controls.Add(General);
            tabControl1.Controls.Add(Details);
            tabControl1.Location = new Point(12, 12);
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedIndex = 0;
            tabControl1.Size = new Size(910, 852);
            tabControl1.TabIndex = 5;
            // 
            // General
            // 
            General.Controls.Add(RichTextBox1);
            General.Location = new Point(4, 22);
            General.Name = "General";
            General.Padding = new Padding(3);
            General.Size = new Size(902, 826);
            General.TabIndex = 0;
            General.Text = "Overview";
            General.UseVisualStyleBackColor = true;
            // 
            // Details
            // 
            Details.Controls.Add(listView1);
            Details.Controls.Add(treeView1);
            Details.Location = new Point(4, 22);
            Details.Name = "Details";
            Details.Padding = new Padding(3);
            Details.Size = new Size(902, 826);
            Details.TabIndex = 1;
            Details.Text = "Details";
            Details.UseVisualStyleBackColor = true;
            // 
            // listView1
            // 
            listView1.Location = new Point(295, 6);
            listView1.Name = "listView1";
            listView1.Size = new Size(601, 814);
            listView1.TabIndex = 1;
            listView1.UseCompatibleStateImageBehavior = false;
            // 
            // treeView1
            // 
            treeView1.Location = new Point(3, 6);
            treeView1.Name = "treeView1";
            treeView1.Size = new Size(286, 814);
            treeView1.TabIndex = 0;
            treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(treeView1_AfterSelect);
            // 
            // MainWindow
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(934, 912);
            Controls.Add(tabControl1);
            Controls.Add(buttonCopy);
            Controls.Add(ParseError);
            Controls.Add(buttonClear);
            Controls.Add(buttonParse);
            MaximumSize = new Size(950, 950);
            MinimumSize = new Size(950, 950);
            Name = "MainWindow";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Rift Combat Log Parser V1.0 - Copyright by Sample Author @ Example Shard 2011";
            tabControl1.ResumeLayout(false);
            General.ResumeLayout(false);
            Details.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
