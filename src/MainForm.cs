/*
 * Splits a Windows CE ROM image into editable pieces under OUT/ and builds a new image from them.
 * Dump reads a flat .nb0 and hands each part to the RomLDR text writers: the partition header, the
 * ROM header, the module and file entries, and any chain records. A record-based .bin is first
 * turned into a flat image by BIN_NB0. The button handlers then add, delete, compress or move
 * modules and files by editing those texts and the per-region data files. ReadItems reads
 * everything back into AllocItem objects placed at their recorded positions, which Write turns
 * into an image, CreateAllocMap repacks and CreateMap lists. OUT/ paths are relative, so each
 * handler first sets the current directory to AppPath, and most steps reload the shared
 * RomLDR.G.ROMHDR from OUT/ROMHDR.txt.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Globalization;
using System.Linq;
using System.Text;

namespace XIPPort
{
	public unsafe partial class MainForm : Form
	{
		/// <summary>
		/// If InitializeComponent throws, the half-built form is disposed before the exception
		/// leaves the constructor; the flag is set only once it has returned.
		/// </summary>
		public MainForm()
		{
			bool initialized = false;
			try
			{
				InitializeComponent();
				initialized = true;
			}
			finally
			{
				if (!initialized)
				{
					base.Dispose(true);
				}
			}
		}

		/// <summary>
		/// Disposes the component container only when one exists; InitializeComponent does not
		/// create it, so the null check keeps Dispose from throwing.
		/// </summary>
		private void DisposeComponents()
		{
			if (this.components != null)
			{
				this.components.Dispose();
			}
		}

		/// <summary>
		/// Builds four tabs: XIPPort (dump, maps, repack and write of .nb0 and .bin), M Reloc
		/// (module relocation), Add (free space, adding, moving and deleting modules and files) and
		/// Misc (compression, .bin and .nb0 conversion, zero padding). Layout is suspended for
		/// every container first and resumed at the end, so the positions and sizes, given in hex
		/// pixels, are applied in one pass.
		/// </summary>
		private void InitializeComponent()
		{
			this.openFileDialog1 = new OpenFileDialog();
			this.saveFileDialog1 = new SaveFileDialog();
			this.folderBrowserDialog1 = new FolderBrowserDialog();
			this.label15 = new Label();
			this.tabPage4 = new TabPage();
			this.groupBox3 = new GroupBox();
			this.checkBox3 = new CheckBox();
			this.label6 = new Label();
			this.button5 = new Button();
			this.textBox10 = new TextBox();
			this.button15 = new Button();
			this.groupBox9 = new GroupBox();
			this.button13 = new Button();
			this.button14 = new Button();
			this.groupBox10 = new GroupBox();
			this.button16 = new Button();
			this.tabPage3 = new TabPage();
			this.groupBox13 = new GroupBox();
			this.label19 = new Label();
			this.label14 = new Label();
			this.label4 = new Label();
			this.label3 = new Label();
			this.button4 = new Button();
			this.label24 = new Label();
			this.button11 = new Button();
			this.groupBox4 = new GroupBox();
			this.button22 = new Button();
			this.button9 = new Button();
			this.button10 = new Button();
			this.groupBox6 = new GroupBox();
			this.button21 = new Button();
			this.groupBox7 = new GroupBox();
			this.tabPage2 = new TabPage();
			this.label16 = new Label();
			this.groupBox5 = new GroupBox();
			this.label18 = new Label();
			this.textBox4 = new TextBox();
			this.button6 = new Button();
			this.button8 = new Button();
			this.groupBox1 = new GroupBox();
			this.checkBox2 = new CheckBox();
			this.label12 = new Label();
			this.label7 = new Label();
			this.label10 = new Label();
			this.label11 = new Label();
			this.label8 = new Label();
			this.textBox1 = new TextBox();
			this.groupBox2 = new GroupBox();
			this.label13 = new Label();
			this.label9 = new Label();
			this.textBox2 = new TextBox();
			this.label17 = new Label();
			this.tabPage1 = new TabPage();
			this.groupBox12 = new GroupBox();
			this.button20 = new Button();
			this.button19 = new Button();
			this.comboBox1 = new ComboBox();
			this.groupBox11 = new GroupBox();
			this.label2 = new Label();
			this.groupBox8 = new GroupBox();
			this.checkBox4 = new CheckBox();
			this.button1 = new Button();
			this.button7 = new Button();
			this.button2 = new Button();
			this.button18 = new Button();
			this.button17 = new Button();
			this.button12 = new Button();
			this.button3 = new Button();
			this.tabControl1 = new TabControl();
			this.tabPage4.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox9.SuspendLayout();
			this.groupBox10.SuspendLayout();
			this.tabPage3.SuspendLayout();
			this.groupBox13.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.groupBox6.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.groupBox12.SuspendLayout();
			this.groupBox8.SuspendLayout();
			this.tabControl1.SuspendLayout();
			base.SuspendLayout();

			this.folderBrowserDialog1.ShowNewFolderButton = false;

			this.label15.Location = new Point(0, 0);
			this.label15.Name = "label15";
			this.label15.Size = new Size(100, 0x17);
			this.label15.TabIndex = 0;

			this.tabPage4.BackColor = Color.Silver;
			this.tabPage4.BorderStyle = BorderStyle.Fixed3D;

			this.tabPage4.Controls.Add(this.groupBox3);
			this.tabPage4.Controls.Add(this.button15);
			this.tabPage4.Controls.Add(this.groupBox9);
			this.tabPage4.Controls.Add(this.groupBox10);
			this.tabPage4.Location = new Point(4, 0x16);
			this.tabPage4.Name = "tabPage4";
			this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage4.Size = new Size(0xce, 0x160);
			this.tabPage4.TabIndex = 3;
			this.tabPage4.Text = "Misc";
			this.groupBox3.Controls.Add(this.checkBox3);
			this.groupBox3.Controls.Add(this.label6);
			this.groupBox3.Controls.Add(this.button5);
			this.groupBox3.Controls.Add(this.textBox10);
			this.groupBox3.Location = new Point(8, 0xd5);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new Size(0xbb, 0x80);
			this.groupBox3.TabIndex = 0x21;
			this.groupBox3.TabStop = false;
			this.checkBox3.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0xcc);
			this.checkBox3.Location = new Point(0x11, 0x17);
			this.checkBox3.Name = "checkBox3";
			this.checkBox3.Size = new Size(0x98, 0x11);
			this.checkBox3.TabIndex = 0x12;
			this.checkBox3.Text = "for size sourse";
			this.checkBox3.UseVisualStyleBackColor = true;
			this.label6.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0xcc);
			this.label6.Location = new Point(0x11, 0x31);
			this.label6.Name = "label6";
			this.label6.Size = new Size(0x98, 0x10);
			this.label6.TabIndex = 0x11;
			this.label6.Text = "for size in decimal format";
			this.label6.TextAlign = ContentAlignment.MiddleCenter;
			this.button5.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0xcc);
			this.button5.Location = new Point(0x11, 0x5e);
			this.button5.Name = "button5";
			this.button5.Size = new Size(0x98, 0x17);
			this.button5.TabIndex = 0x10;
			this.button5.Text = "write 0х00 to end";
			this.button5.UseVisualStyleBackColor = true;
			this.button5.Click += new EventHandler(this.button5_Click);
			this.textBox10.Location = new Point(0x11, 0x44);
			this.textBox10.Name = "textBox10";
			this.textBox10.Size = new Size(0x98, 20);
			this.textBox10.TabIndex = 15;
			this.textBox10.Text = "0";
			this.textBox10.TextAlign = HorizontalAlignment.Right;
			this.button15.Location = new Point(13, 0x43);
			this.button15.Name = "button15";
			this.button15.Size = new Size(0x55, 0x17);
			this.button15.TabIndex = 3;
			this.button15.Text = "bin -> nb0";
			this.button15.UseVisualStyleBackColor = true;
			this.button15.Click += new EventHandler(this.button15_Click);
			this.groupBox9.Controls.Add(this.button13);
			this.groupBox9.Controls.Add(this.button14);
			this.groupBox9.Location = new Point(8, 2);
			this.groupBox9.Name = "groupBox9";
			this.groupBox9.Size = new Size(0xbb, 0x30);
			this.groupBox9.TabIndex = 2;
			this.groupBox9.TabStop = false;
			this.button13.Location = new Point(5, 15);
			this.button13.Name = "button13";
			this.button13.Size = new Size(0x55, 0x17);
			this.button13.TabIndex = 0;
			this.button13.Text = "Decompress";
			this.button13.UseVisualStyleBackColor = true;
			this.button13.Click += new EventHandler(this.button13_Click);
			this.button14.Location = new Point(0x62, 15);
			this.button14.Name = "button14";
			this.button14.Size = new Size(0x55, 0x17);
			this.button14.TabIndex = 1;
			this.button14.Text = "Compress";
			this.button14.UseVisualStyleBackColor = true;
			this.button14.Click += new EventHandler(this.button14_Click);
			this.groupBox10.Controls.Add(this.button16);
			this.groupBox10.Location = new Point(8, 0x34);
			this.groupBox10.Name = "groupBox10";
			this.groupBox10.Size = new Size(0xbb, 0x30);
			this.groupBox10.TabIndex = 5;
			this.groupBox10.TabStop = false;
			this.button16.Location = new Point(0x62, 15);
			this.button16.Name = "button16";
			this.button16.Size = new Size(0x55, 0x17);
			this.button16.TabIndex = 4;
			this.button16.Text = "nb0 -> bin";
			this.button16.UseVisualStyleBackColor = true;
			this.button16.Click += new EventHandler(this.button16_Click);
			this.tabPage3.BackColor = Color.Silver;
			this.tabPage3.BorderStyle = BorderStyle.Fixed3D;
			this.tabPage3.Controls.Add(this.groupBox13);
			this.tabPage3.Controls.Add(this.label24);
			this.tabPage3.Controls.Add(this.button11);
			this.tabPage3.Controls.Add(this.groupBox4);
			this.tabPage3.Controls.Add(this.button10);
			this.tabPage3.Controls.Add(this.groupBox6);
			this.tabPage3.Controls.Add(this.groupBox7);
			this.tabPage3.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0xcc);
			this.tabPage3.Location = new Point(4, 0x16);
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage3.Size = new Size(0xce, 0x160);
			this.tabPage3.TabIndex = 2;
			this.tabPage3.Text = " Add";
			this.groupBox13.Controls.Add(this.label19);
			this.groupBox13.Controls.Add(this.label14);
			this.groupBox13.Controls.Add(this.label4);
			this.groupBox13.Controls.Add(this.label3);
			this.groupBox13.Controls.Add(this.button4);
			this.groupBox13.Location = new Point(7, 0x21);
			this.groupBox13.Name = "groupBox13";
			this.groupBox13.Size = new Size(0xbc, 100);
			this.groupBox13.TabIndex = 0x11;
			this.groupBox13.TabStop = false;
			this.groupBox13.Text = "Free space";
			this.label19.Location = new Point(0x5e, 0x2f);
			this.label19.Name = "label19";
			this.label19.Size = new Size(0x4c, 12);
			this.label19.TabIndex = 6;
			this.label19.Text = "0";
			this.label19.TextAlign = ContentAlignment.MiddleRight;
			this.label14.Location = new Point(0x5e, 0x1a);
			this.label14.Name = "label14";
			this.label14.Size = new Size(0x4c, 12);
			this.label14.TabIndex = 5;
			this.label14.Text = "0";
			this.label14.TextAlign = ContentAlignment.MiddleRight;
			this.label4.Location = new Point(15, 0x2f);
			this.label4.Name = "label4";
			this.label4.Size = new Size(0x35, 12);
			this.label4.TabIndex = 3;
			this.label4.Text = "free slot 1";
			this.label3.Location = new Point(15, 0x1a);
			this.label3.Name = "label3";
			this.label3.Size = new Size(0x35, 12);
			this.label3.TabIndex = 2;
			this.label3.Text = "free slot 0";
			this.button4.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0xcc);
			this.button4.Location = new Point(0x12, 0x45);
			this.button4.Name = "button4";
			this.button4.Size = new Size(0x98, 0x17);
			this.button4.TabIndex = 0;
			this.button4.Text = "Scan free space";
			this.button4.UseVisualStyleBackColor = true;
			this.button4.Click += new EventHandler(this.button4_Click);
			this.label24.BorderStyle = BorderStyle.Fixed3D;
			this.label24.Location = new Point(0x19, 10);
			this.label24.Name = "label24";
			this.label24.Size = new Size(0x98, 0x13);
			this.label24.TabIndex = 14;
			this.label24.TextAlign = ContentAlignment.MiddleCenter;
			this.button11.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0xcc);
			this.button11.Location = new Point(0x19, 0xce);
			this.button11.Name = "button11";
			this.button11.Size = new Size(0x98, 0x17);
			this.button11.TabIndex = 11;
			this.button11.Text = "Add as module";
			this.button11.UseVisualStyleBackColor = true;
			this.button11.Click += new EventHandler(this.button11_Click);
			this.groupBox4.Controls.Add(this.button22);
			this.groupBox4.Controls.Add(this.button9);
			this.groupBox4.Location = new Point(7, 0x10b);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new Size(0xbc, 0x4c);
			this.groupBox4.TabIndex = 1;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "Files";
			this.button22.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0xcc);
			this.button22.Location = new Point(0x12, 0x2d);
			this.button22.Name = "button22";
			this.button22.Size = new Size(0x98, 0x17);
			this.button22.TabIndex = 2;
			this.button22.Text = "Delete file";
			this.button22.UseVisualStyleBackColor = true;
			this.button22.Click += new EventHandler(this.button22_Click);
			this.button9.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0xcc);
			this.button9.Location = new Point(0x12, 0x10);
			this.button9.Name = "button9";
			this.button9.Size = new Size(0x98, 0x17);
			this.button9.TabIndex = 0;
			this.button9.Text = "Add as file";
			this.button9.UseVisualStyleBackColor = true;
			this.button9.Click += new EventHandler(this.button9_Click);
			this.button10.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0xcc);
			this.button10.Location = new Point(0x19, 0x9a);
			this.button10.Name = "button10";
			this.button10.Size = new Size(0x98, 0x17);
			this.button10.TabIndex = 2;
			this.button10.Text = "Reloc on top slots";
			this.button10.UseVisualStyleBackColor = true;
			this.button10.Click += new EventHandler(this.button10_Click);
			this.groupBox6.Controls.Add(this.button21);
			this.groupBox6.Location = new Point(7, 0xbd);
			this.groupBox6.Name = "groupBox6";
			this.groupBox6.Size = new Size(0xbc, 0x4d);
			this.groupBox6.TabIndex = 15;
			this.groupBox6.TabStop = false;
			this.groupBox6.Text = "Modules";
			this.button21.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0xcc);
			this.button21.Location = new Point(0x12, 0x2e);
			this.button21.Name = "button21";
			this.button21.Size = new Size(0x98, 0x17);
			this.button21.TabIndex = 1;
			this.button21.Text = "Delete module";
			this.button21.UseVisualStyleBackColor = true;
			this.button21.Click += new EventHandler(this.button21_Click);
			this.groupBox7.Location = new Point(7, 0x88);
			this.groupBox7.Name = "groupBox7";
			this.groupBox7.Size = new Size(0xbc, 0x33);
			this.groupBox7.TabIndex = 0x10;
			this.groupBox7.TabStop = false;
			this.groupBox7.Text = "Reloc module on top slots";
			this.tabPage2.BackColor = Color.Silver;
			this.tabPage2.BorderStyle = BorderStyle.Fixed3D;
			this.tabPage2.Controls.Add(this.label16);
			this.tabPage2.Controls.Add(this.groupBox5);
			this.tabPage2.Controls.Add(this.button6);
			this.tabPage2.Controls.Add(this.button8);
			this.tabPage2.Controls.Add(this.groupBox1);
			this.tabPage2.Controls.Add(this.groupBox2);
			this.tabPage2.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0xcc);
			this.tabPage2.Location = new Point(4, 0x16);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage2.Size = new Size(0xce, 0x160);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "M Reloc";
			this.label16.BorderStyle = BorderStyle.Fixed3D;
			this.label16.Location = new Point(0x19, 12);
			this.label16.Name = "label16";
			this.label16.Size = new Size(0x98, 0x12);
			this.label16.TabIndex = 0x31;
			this.label16.TextAlign = ContentAlignment.MiddleCenter;
			this.groupBox5.Controls.Add(this.label18);
			this.groupBox5.Controls.Add(this.textBox4);
			this.groupBox5.Location = new Point(7, 0xfc);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new Size(0xbc, 0x37);
			this.groupBox5.TabIndex = 0x2f;
			this.groupBox5.TabStop = false;
			this.groupBox5.Text = "o32 total  RAM ";
			this.label18.AutoSize = true;
			this.label18.Location = new Point(15, 0x1a);
			this.label18.Name = "label18";
			this.label18.Size = new Size(0x56, 13);
			this.label18.TabIndex = 1;
			this.label18.Text = "o32_realadr_ram";
			this.textBox4.CharacterCasing = CharacterCasing.Upper;
			this.textBox4.Enabled = false;
			this.textBox4.Location = new Point(110, 0x16);
			this.textBox4.Name = "textBox4";
			this.textBox4.Size = new Size(0x3e, 20);
			this.textBox4.TabIndex = 0;
			this.textBox4.Text = "0";
			this.textBox4.TextAlign = HorizontalAlignment.Right;
			this.button6.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0xcc);
			this.button6.Location = new Point(0x19, 0x26);
			this.button6.Name = "button6";
			this.button6.Size = new Size(0x98, 0x17);
			this.button6.TabIndex = 0x12;
			this.button6.Text = "Open module folder";
			this.button6.UseVisualStyleBackColor = true;
			this.button6.Click += new EventHandler(this.button6_Click);
			this.button8.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0xcc);
			this.button8.Location = new Point(0x19, 0x13c);
			this.button8.Name = "button8";
			this.button8.Size = new Size(0x98, 0x17);
			this.button8.TabIndex = 0x13;
			this.button8.Text = "Module reloc";
			this.button8.UseVisualStyleBackColor = true;
			this.button8.Click += new EventHandler(this.button8_Click);
			this.groupBox1.Controls.Add(this.checkBox2);
			this.groupBox1.Controls.Add(this.label12);
			this.groupBox1.Controls.Add(this.label7);
			this.groupBox1.Controls.Add(this.label10);
			this.groupBox1.Controls.Add(this.label11);
			this.groupBox1.Controls.Add(this.label8);
			this.groupBox1.Controls.Add(this.textBox1);
			this.groupBox1.Location = new Point(7, 0x91);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new Size(0xbc, 0x67);
			this.groupBox1.TabIndex = 0x27;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "e32 Slot 1";
			this.checkBox2.Enabled = false;
			this.checkBox2.Location = new Point(9, 0x4f);
			this.checkBox2.Name = "checkBox2";
			this.checkBox2.Size = new Size(0xa1, 0x11);
			this.checkBox2.TabIndex = 0x27;
			this.checkBox2.Text = "split module on slots";
			this.checkBox2.UseVisualStyleBackColor = true;
			this.label12.Location = new Point(0x76, 0x24);
			this.label12.Name = "label12";
			this.label12.Size = new Size(0x34, 13);
			this.label12.TabIndex = 0x26;
			this.label12.TextAlign = ContentAlignment.MiddleRight;
			this.label7.AutoSize = true;
			this.label7.Location = new Point(15, 0x24);
			this.label7.Name = "label7";
			this.label7.Size = new Size(0x37, 13);
			this.label7.TabIndex = 0x25;
			this.label7.Text = "e32_vsize";
			this.label10.AutoSize = true;
			this.label10.Location = new Point(15, 0x10);
			this.label10.Name = "label10";
			this.label10.Size = new Size(60, 13);
			this.label10.TabIndex = 0x23;
			this.label10.Text = "e32_objcnt";
			this.label11.AutoSize = true;
			this.label11.Location = new Point(15, 0x39);
			this.label11.Name = "label11";
			this.label11.Size = new Size(60, 13);
			this.label11.TabIndex = 0x24;
			this.label11.Text = "e32_vbase";
			this.label8.Location = new Point(0x9a, 0x10);
			this.label8.Name = "label8";
			this.label8.Size = new Size(0x10, 13);
			this.label8.TabIndex = 0x21;
			this.label8.TextAlign = ContentAlignment.MiddleRight;
			this.textBox1.CharacterCasing = CharacterCasing.Upper;
			this.textBox1.Enabled = false;
			this.textBox1.ImeMode = ImeMode.NoControl;
			this.textBox1.Location = new Point(110, 0x36);
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new Size(0x3e, 20);
			this.textBox1.TabIndex = 30;
			this.textBox1.Text = "0";
			this.textBox1.TextAlign = HorizontalAlignment.Right;
			this.groupBox2.Controls.Add(this.label13);
			this.groupBox2.Controls.Add(this.label9);
			this.groupBox2.Controls.Add(this.textBox2);
			this.groupBox2.Controls.Add(this.label17);
			this.groupBox2.Location = new Point(7, 0x43);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new Size(0xbc, 0x49);
			this.groupBox2.TabIndex = 0x2e;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "o32 total Slot 0";
			this.label13.Location = new Point(0x73, 0x15);
			this.label13.Name = "label13";
			this.label13.Size = new Size(0x35, 13);
			this.label13.TabIndex = 0x35;
			this.label13.TextAlign = ContentAlignment.MiddleRight;
			this.label9.AutoSize = true;
			this.label9.Location = new Point(12, 0x15);
			this.label9.Name = "label9";
			this.label9.Size = new Size(0x51, 13);
			this.label9.TabIndex = 0x34;
			this.label9.Text = "o32_vsize_total";
			this.textBox2.CharacterCasing = CharacterCasing.Upper;
			this.textBox2.Enabled = false;
			this.textBox2.Location = new Point(110, 0x29);
			this.textBox2.Name = "textBox2";
			this.textBox2.Size = new Size(0x3e, 20);
			this.textBox2.TabIndex = 0x33;
			this.textBox2.Text = "0";
			this.textBox2.TextAlign = HorizontalAlignment.Right;
			this.label17.AutoSize = true;
			this.label17.Location = new Point(12, 0x2c);
			this.label17.Name = "label17";
			this.label17.Size = new Size(0x3f, 13);
			this.label17.TabIndex = 0x2a;
			this.label17.Text = "o32_realadr";
			this.tabPage1.BackColor = Color.Silver;
			this.tabPage1.BorderStyle = BorderStyle.Fixed3D;
			this.tabPage1.Controls.Add(this.groupBox12);
			this.tabPage1.Controls.Add(this.groupBox11);
			this.tabPage1.Controls.Add(this.label2);
			this.tabPage1.Controls.Add(this.groupBox8);
			this.tabPage1.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0xcc);
			this.tabPage1.Location = new Point(4, 0x16);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage1.Size = new Size(0xce, 0x160);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "XIPPort";
			this.groupBox12.Controls.Add(this.button20);
			this.groupBox12.Controls.Add(this.button19);
			this.groupBox12.Controls.Add(this.comboBox1);
			this.groupBox12.Location = new Point(8, 0xf3);
			this.groupBox12.Name = "groupBox12";
			this.groupBox12.Size = new Size(0xbb, 0x62);
			this.groupBox12.TabIndex = 0x22;
			this.groupBox12.TabStop = false;
			this.groupBox12.Text = "Plugins";
			this.button20.Location = new Point(0x60, 60);
			this.button20.Name = "button20";
			this.button20.Size = new Size(0x47, 0x17);
			this.button20.TabIndex = 3;
			this.button20.Text = "build";
			this.button20.UseVisualStyleBackColor = true;
			this.button19.Location = new Point(0x11, 60);
			this.button19.Name = "button19";
			this.button19.Size = new Size(0x47, 0x17);
			this.button19.TabIndex = 2;
			this.button19.Text = "debuild";
			this.button19.UseVisualStyleBackColor = true;
			this.comboBox1.FormattingEnabled = true;
			this.comboBox1.Location = new Point(0x11, 0x19);
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new Size(0x98, 0x15);
			this.comboBox1.TabIndex = 1;
			this.groupBox11.Location = new Point(0xc9, 0x115);
			this.groupBox11.Name = "groupBox11";
			this.groupBox11.Size = new Size(0xbb, 0x80);
			this.groupBox11.TabIndex = 9;
			this.groupBox11.TabStop = false;
			this.groupBox11.Text = "groupBox11";
			this.label2.BorderStyle = BorderStyle.Fixed3D;
			this.label2.Location = new Point(0x1b, 0x16);
			this.label2.Name = "label2";
			this.label2.Size = new Size(0x94, 0x11);
			this.label2.TabIndex = 11;
			this.label2.Text = "  ";
			this.label2.TextAlign = ContentAlignment.MiddleCenter;
			this.groupBox8.Controls.Add(this.checkBox4);
			this.groupBox8.Controls.Add(this.button1);
			this.groupBox8.Controls.Add(this.button7);
			this.groupBox8.Controls.Add(this.button2);
			this.groupBox8.Controls.Add(this.button18);
			this.groupBox8.Controls.Add(this.button17);
			this.groupBox8.Controls.Add(this.button12);
			this.groupBox8.Controls.Add(this.button3);
			this.groupBox8.Location = new Point(8, 3);
			this.groupBox8.Name = "groupBox8";
			this.groupBox8.Size = new Size(0xbb, 0xec);
			this.groupBox8.TabIndex = 0x21;
			this.groupBox8.TabStop = false;
			this.groupBox8.Text = "Standart mono and multi XIP";
			this.checkBox4.Enabled = false;
			this.checkBox4.Location = new Point(0x13, 0xd3);
			this.checkBox4.Name = "checkBox4";
			this.checkBox4.Size = new Size(0x94, 0x13);
			this.checkBox4.TabIndex = 9;
			this.checkBox4.Text = "speed mode";
			this.checkBox4.UseVisualStyleBackColor = true;
			this.button1.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0xcc);
			this.button1.Location = new Point(0x11, 0x33);
			this.button1.Name = "button1";
			this.button1.Size = new Size(0x49, 0x17);
			this.button1.TabIndex = 0;
			this.button1.Text = "dump nb0";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new EventHandler(this.button1_Click);
			this.button7.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0xcc);
			this.button7.Location = new Point(0x11, 0x6d);
			this.button7.Name = "button7";
			this.button7.Size = new Size(0x98, 0x17);
			this.button7.TabIndex = 8;
			this.button7.Text = "realloc P";
			this.button7.UseVisualStyleBackColor = true;
			this.button7.Click += new EventHandler(this.button7_Click);
			this.button2.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0xcc);
			this.button2.Location = new Point(0x11, 80);
			this.button2.Name = "button2";
			this.button2.Size = new Size(0x98, 0x17);
			this.button2.TabIndex = 1;
			this.button2.Text = "write maps";
			this.button2.UseVisualStyleBackColor = true;
			this.button2.Click += new EventHandler(this.button2_Click);
			this.button18.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0xcc);
			this.button18.Location = new Point(0x60, 0xb5);
			this.button18.Name = "button18";
			this.button18.Size = new Size(0x49, 0x17);
			this.button18.TabIndex = 2;
			this.button18.Text = "write bin";
			this.button18.UseVisualStyleBackColor = true;
			this.button18.Click += new EventHandler(this.button18_Click);
			this.button17.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0xcc);
			this.button17.Location = new Point(0x60, 0x33);
			this.button17.Name = "button17";
			this.button17.Size = new Size(0x49, 0x17);
			this.button17.TabIndex = 1;
			this.button17.Text = "dump bin";
			this.button17.UseVisualStyleBackColor = true;
			this.button17.Click += new EventHandler(this.button17_Click);
			this.button12.Cursor = Cursors.Default;
			this.button12.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0xcc);
			this.button12.Location = new Point(0x11, 0x98);
			this.button12.Name = "button12";
			this.button12.Size = new Size(0x98, 0x17);
			this.button12.TabIndex = 0;
			this.button12.Text = "realloc V";
			this.button12.UseVisualStyleBackColor = true;
			this.button12.Click += new EventHandler(this.button12_Click);
			this.button3.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0xcc);
			this.button3.Location = new Point(0x11, 0xb5);
			this.button3.Name = "button3";
			this.button3.Size = new Size(0x49, 0x17);
			this.button3.TabIndex = 2;
			this.button3.Text = "write nb0";
			this.button3.UseVisualStyleBackColor = true;
			this.button3.Click += new EventHandler(this.button3_Click);
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.Controls.Add(this.tabPage3);
			this.tabControl1.Controls.Add(this.tabPage4);
			this.tabControl1.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0xcc);
			this.tabControl1.Location = new Point(1, 12);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new Size(0xd6, 0x17a);
			this.tabControl1.TabIndex = 0x21;
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(0xd8, 0x187);
			base.Controls.Add(this.tabControl1);
			base.Name = "MainForm";
			this.ShowIcon = false;
			this.Text = "XIPPort for CE";
			this.tabPage4.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.groupBox9.ResumeLayout(false);
			this.groupBox10.ResumeLayout(false);
			this.tabPage3.ResumeLayout(false);
			this.groupBox13.ResumeLayout(false);
			this.groupBox4.ResumeLayout(false);
			this.groupBox6.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.groupBox5.ResumeLayout(false);
			this.groupBox5.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.tabPage1.ResumeLayout(false);
			this.groupBox12.ResumeLayout(false);
			this.groupBox8.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			base.ResumeLayout(false);
		}


		/// <summary>
		/// Dumps the image at path into OUT/ as texts: the headers, one entry per module and per
		/// file, and the chain records when the image has them. Every position stored in the image
		/// is an address; it becomes a file offset by subtracting ROMHDR.physfirst.
		/// </summary>
		private void Dump(string path)
		{
			BinaryReader filereader = null;
			RomLDR.PARTHDR parthdr = null;
			RomLDR.TOCentry entry = null;
			string sName = null;
			RomLDR.e32_rom erom = null;
			RomLDR.o32_rom[] o32_roms = null;
			RomLDR.FILESentry file = null;
			string fName = null;
			RomLDR.Chain_Header chains_header = null;
			RomLDR.info_ch[] chains_info = null;

			int i;
			uint itoc, ifile;

			// The old module and file folders are removed, because ReadItems takes every text it
			// finds there and would mix pieces of an earlier dump with this one.
			Directory.CreateDirectory("OUT/");

			if (Directory.Exists("OUT/MODULES/"))
			{
				Directory.Delete("OUT/MODULES/", true);
			}
			Directory.CreateDirectory("OUT/MODULES/");

			if (Directory.Exists("OUT/FILES/"))
			{
				Directory.Delete("OUT/FILES/", true);
			}
			Directory.CreateDirectory("OUT/FILES/");

			// The chain text is written only when this image has chain records, so a stale one is
			// deleted; ReadItems and CreateAllocMap take its mere presence to mean the image has a
			// chain.
			if (File.Exists("OUT/CHAIN_INFORMATION.txt"))
			{
				File.Delete("OUT/CHAIN_INFORMATION.txt");
			}

			filereader = new BinaryReader(File.OpenRead(path));

			// The partition header sits at the very start of the file. Its dwRomHdrAddress is the
			// ROM header's file offset, the same value CreateAllocMap derives as dwRomHdrVA -
			// physfirst.
			parthdr = Module1.ReadStruct<RomLDR.PARTHDR>(filereader);
			parthdr.WriteToText();

			// The header goes into the shared RomLDR.G.ROMHDR, and its two counts drive the loops
			// below.
			RomLDR.G.ROMHDR = Module1.ReadStruct<RomLDR.ROMHDR>(filereader, parthdr.dwRomHdrAddress, false);

			RomLDR.G.ROMHDR.WriteToText();

			// ModulesCount TOC entries are read one after another with no explicit offset; Write
			// lays them out the same way, right behind the ROM header and ahead of the file
			// entries.
			for (itoc = 0; itoc < RomLDR.G.ROMHDR.ModulesCount; itoc++)
			{
				entry = Module1.ReadStruct<RomLDR.TOCentry>(filereader);
				sName = Module1.ReadString(filereader, entry.NameOffset);
				entry.WriteToText(sName);

				erom = Module1.ReadStruct<RomLDR.e32_rom>(filereader, entry.E32Offset, true);
				// One o32 record per region, objcnt of them, each read at the position the entry's
				// indexer gives for i.
				o32_roms = new RomLDR.o32_rom[erom.objcnt];
				for (i = 0; i < erom.objcnt; i++)
				{
					o32_roms[i] = Module1.ReadStruct<RomLDR.o32_rom>(filereader, entry[i], true);
				}
				erom.WriteToText(sName, o32_roms, filereader);
			}

			// FilesCount file entries follow the module entries in the same sequential way.
			for (ifile = 0; ifile < RomLDR.G.ROMHDR.FilesCount; ifile++)
			{
				file = Module1.ReadStruct<RomLDR.FILESentry>(filereader);
				fName = Module1.ReadString(filereader, file.NameOffset);
				file.WriteToText(fName, filereader);
			}

			// Chain records are looked for only when usMiscFlags is exactly 0x02 and an extension
			// block exists; the word 40 bytes into that block holds the chain address. Example:
			// physfirst 0x80000000 and pExtensions 0x80001000 give file offset 0x1028.
			if (RomLDR.G.ROMHDR.usMiscFlags == 0x02 && RomLDR.G.ROMHDR.pExtensions != 0)
			{
				filereader.BaseStream.Seek(RomLDR.G.ROMHDR.pExtensions + 40 - RomLDR.G.ROMHDR.physfirst, SeekOrigin.Begin);
				int ChainAdr = filereader.ReadInt32();
				if (ChainAdr != 0)
				{
					// The chain header sits 28 bytes past the chain address. Its length_full_info
					// counts bytes of 16-byte records, so a value of 0x40 means four records, read
					// from next_chain_info onward.
					chains_header = Module1.ReadStruct<RomLDR.Chain_Header>(filereader, ChainAdr - (int)RomLDR.G.ROMHDR.physfirst + 28, false);
					chains_info = new RomLDR.info_ch[chains_header.length_full_info / 16];

					for (i = 0; i < (chains_header.length_full_info / 16); i++)
					{
						chains_info[i] = Module1.ReadStruct<RomLDR.info_ch>(filereader, (int)(chains_header.next_chain_info - RomLDR.G.ROMHDR.physfirst) + (i * 16), false);
					}
					chains_header.WriteTextChain(chains_header, chains_info);
				}
			}

			filereader.Close();
		}

		/// <summary>
		/// Marshals t into unmanaged memory and writes those Marshal.SizeOf(T) bytes one at a time,
		/// so the output follows the marshalled layout of T rather than the managed one; Write
		/// relies on this to lay every RomLDR structure into the image.
		/// </summary>
		private void WriteStruct<T>(T t, BinaryWriter bw)
		{
			int i;
			IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(T)));
			Marshal.StructureToPtr(t, ptr, false);
			for (i = 0; i < Marshal.SizeOf(typeof(T)); i++)
			{
				bw.Write(Marshal.ReadByte(ptr, i));
			}

			Marshal.FreeHGlobal(ptr);
		}

		/// <summary>
		/// Turns a record-based .bin into a flat image at savename. After a 7-byte signature and
		/// two header words, each record is a start address, a length and a byte sum, followed by
		/// its data; the data land at the record's start minus the first header word. An unknown
		/// signature or a zero header word deletes savename and shows an error, while a bad record
		/// only stops the copy and keeps what was written so far.
		/// </summary>
		private void BIN_NB0(string name, string savename)
		{
			RomLDR.Record_Data RData = null;
			BinaryReader fs = null;
			sbyte[] header = null;
			BinaryWriter nb0 = null;
			byte[] Data = null;

			int i, Chksum;

			fs = new BinaryReader(File.OpenRead(name));
			header = new sbyte[7] { 0x42, 0x30, 0x30, 0x30, 0x46, 0x46, 0x0A };

			nb0 = new BinaryWriter(File.Create(savename));
			nb0.BaseStream.Seek(0, SeekOrigin.Begin);


			// Проверяем сигнатуру файла
			for (i = 0; i < 7; i++)
			{
				byte ch = (byte)fs.BaseStream.ReadByte();
				if (ch != header[i])
				{
					MessageBox.Show("Ошибка! Файл неизвестного формата");
					fs.Close();
					nb0.Close();
					File.Delete(savename);
					return;
				}
			}

			// Укзатель на базовый адрес образа памяти первого сигмента
			fs.BaseStream.Seek(7, SeekOrigin.Begin);
			// The first header word is the image start address; every record address is turned
			// into an output offset against it.
			int offset = fs.ReadInt32();
			if (offset == 0)
			{
				MessageBox.Show("Ошибка! Файл неизвестного формата");
				fs.Close();
				nb0.Close();
				File.Delete(savename);
				return;
			}

			// Первый виртуальный адрес
			int first_address = fs.ReadInt32();
			// The second header word is only checked for zero; NB0_BIN writes the image length
			// there.
			if (first_address == 0)
			{
				MessageBox.Show("Ошибка! Файл неизвестного формата");
				fs.Close();
				nb0.Close();
				File.Delete(savename);
				return;
			}

			// Начинаем перепись бинарника
			for (i = 0; i < 4096; i++)
			{
				// At most 4096 records are read, each starting with 12 bytes of address, length
				// and sum.
				RData = new RomLDR.Record_Data();
				RData.recstartaddres = fs.ReadInt32();
				RData.reclen = fs.ReadInt32();
				RData.recchksum = fs.ReadInt32();

				// Проверка конец это или нет
				if (RData.recstartaddres == 0 && RData.recchksum == 0)
				{
					// A record with address 0 and sum 0 ends the list; its length field carries
					// the physfirst value that NB0_BIN writes there.
					RData.recstartaddres = RData.reclen;
					break;
				}

				// A negative length, or one longer than what is left of the input, stops the copy
				// before any buffer is allocated.
				if (RData.reclen < 0 || RData.reclen > fs.BaseStream.Length - fs.BaseStream.Position)
				{
					MessageBox.Show("Ошибка! Файл неизвестного формата");
					break;
				}

				// Example: with a first header word of 0x80000000, a record at 0x80040000 is
				// written at output offset 0x40000; a record below the start stops the copy.
				int recoffset = RData.recstartaddres - offset;
				if (recoffset < 0)
				{
					MessageBox.Show("Ошибка! Файл неизвестного формата");
					break;
				}

				Data = new byte[RData.reclen];
				fs.BaseStream.Read(Data, 0, RData.reclen);

				// Вычисляем контрольную сумму, и сравниваем её с той, что записана в записи
				Chksum = 0;
				// The sum adds each data byte as an unsigned value into an int, so bytes 0x01 and
				// 0xFF give 0x100; NB0_BIN computes the same sum.
				for (int ii = 0; ii < RData.reclen; ++ii)
				{
					Chksum = Chksum + Data[ii];
				}
				if (Chksum != RData.recchksum)
				{
					MessageBox.Show("Ошибка контрольной суммы!");
					break;
				}

				// Records are written by offset, so they need not arrive in order.
				nb0.BaseStream.Seek(recoffset, SeekOrigin.Begin);
				nb0.BaseStream.Write(Data, 0, RData.reclen);
			}

			fs.Close();
			nb0.Close();
		}

		/// <summary>
		/// Loads the module named by the chosen folder and sorts its regions into Slot 0 (real
		/// address below 0x02000000) and RAM (real address above ROMHDR.physlast). The boxes it
		/// enables and the old addresses it keeps in e32_vbase_r, o32_realaddr_r and
		/// o32_realaddr_ram_r decide what button8 moves, because only an enabled box yields a
		/// non-zero shift. Every box is disabled first, so after a cancelled dialog button8 gets
		/// zero shifts.
		/// </summary>
		private void button6_Click(object sender, EventArgs e)
		{
			RomLDR.e32_rom e2;
			RomLDR.o32_rom[] o32roms;

			int cnt_Slot0 = 0;
			int[] index_Slot0 = null;
			int[] index_RAM = null;

			int vsize_total;
			string write_text_e32 = null, write_text_o32_Slot0 = null, write_text_cnt_e32_objcnt = null, CurrentDir = null;
			Dictionary<string, RomLDR.COPYentry> copyEntries;

			CurrentDir = System.Environment.CurrentDirectory;
			if (AppPath == null)
			{
				AppPath = CurrentDir;
			}

			s_name = "";

			label16.Text = "";
			label12.Text = "";
			label13.Text = "";
			label8.Text = "";

			textBox1.Enabled = false;
			textBox1.Text = "0";

			textBox2.Enabled = false;
			textBox2.Text = "0";

			textBox4.Enabled = false;
			textBox4.Text = "0";

			label8.Text = "";

			textBox4.Text = "0";

			openFileDialog1.Filter = "All|*.*";
			if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
			{
				s_FolderModPath = folderBrowserDialog1.SelectedPath;
				System.Environment.CurrentDirectory = AppPath;

				// Only the folder's name is kept. It keys the module's texts and region files, as
				// RelocModule shows with OUT/MODULES/name/S000.
				s_name = Path.GetFileName(s_FolderModPath);

				copyEntries = new Dictionary<string, RomLDR.COPYentry>();

				RomLDR.G.ROMHDR = new RomLDR.ROMHDR();
				RomLDR.G.ROMHDR.ReadFromText("OUT/ROMHDR.txt");


				e2 = new RomLDR.e32_rom();
				o32roms = e2.ReadFromText(s_name, copyEntries);

				index_Slot0 = new int[e2.objcnt];
				index_RAM = new int[e2.objcnt];

				int i_Slot0 = 0, i_RAM = 0;
				for (uint i = 0; i < e2.objcnt; i++)
				{
					// i_Slot0 and i_RAM count the filled entries; the arrays are sized for the
					// case where every region falls in one group.
					if (o32roms[i].realaddr < 0x02000000)
					{
						index_Slot0[i_Slot0] = (int)i;
						i_Slot0++;

					}

					if (o32roms[i].realaddr > RomLDR.G.ROMHDR.physlast)
					{
						index_RAM[i_RAM] = (int)i;
						i_RAM++;
					}
				}

				label16.Text = s_name;

				vsize_total = (int)e2.vsize;
				write_text_e32 = Convert.ToString(vsize_total, 16);
				label12.Text = write_text_e32;

				// The Slot 0 size is shown only for a module split between Slot 0 and elsewhere.
				// Each region adds its vsize plus one page, cut back to a page boundary: vsize
				// 0x1234 adds 0x2000, and an exact 0x2000 adds 0x3000.
				if (i_Slot0 != e2.objcnt && i_Slot0 != 0)
				{
					for (int i = 0; i != i_Slot0; i++)
					{
						cnt_Slot0 += (int)o32roms[index_Slot0[i]].vsize + 0x1000 - (int)((o32roms[index_Slot0[i]].vsize + 0x1000) % 0x1000);
					}
					label13.Text = Convert.ToString(cnt_Slot0, 16);
				}

				// The checks run in this order, so a base of 0x00010000 wins over RAM regions, and
				// RAM regions win over Slot 0 placement. A vbase of exactly 0x02000000, or a vbase
				// below it with some regions outside Slot 0 and none in RAM, matches no branch and
				// enables no box.
				if (e2.vbase == 0x00010000)
				{
					MessageBox.Show(String.Concat("Модуль ", s_name, ", не нуждается в реалокации."));
				}
				else if (i_RAM != 0)
				{
					MessageBox.Show(String.Concat("Внимание! Модуль ", s_name, ", релочится в RAM."));
					// Only the first RAM region's address is kept; button8 moves every RAM region
					// by the same shift.
					o32_realaddr_ram_r = (int)(o32roms[index_RAM[0]].realaddr);
					textBox4.Enabled = true;
					textBox4.Text = Convert.ToString(o32_realaddr_ram_r, toBase: 16);
				}
				else if (e2.vbase < 0x02000000 && i_Slot0 == e2.objcnt)
				{
					MessageBox.Show(String.Concat("      Модуль ", s_name, ", полностью размещен в Slot_0,\n не забудьте изменить значение dllfirst после реалокации."));

					// For a module wholly in Slot 0, the base box alone moves every region,
					// because RelocModule then applies dVbase to the Slot 0 regions too.
					e32_vbase_r = (int)(e2.vbase);
					write_text_e32 = Convert.ToString(e32_vbase_r, toBase: 16);
					textBox1.Enabled = true;
					textBox1.Text = write_text_e32;
				}
				else if (e2.vbase > 0x02000000 && i_Slot0 > 1)
				{
					MessageBox.Show(String.Concat("Модуль ", s_name, " имеет ", i_Slot0, " региона в Slot_0."));

					e32_vbase_r = (int)(e2.vbase);
					write_text_e32 = Convert.ToString(e32_vbase_r, toBase: 16);
					textBox1.Enabled = true;
					textBox1.Text = write_text_e32;

					// The first Slot 0 region's address anchors the Slot 0 shift, which
					// RelocModule applies alike to every Slot 0 region of a split module.
					o32_realaddr_r = (int)(o32roms[index_Slot0[0]].realaddr);
					write_text_o32_Slot0 = Convert.ToString(o32_realaddr_r, toBase: 16);
					textBox2.Enabled = true;
					textBox2.Text = write_text_o32_Slot0;
				}
				else if (e2.vbase > 0x02000000 && i_Slot0 == 1)
				{
					MessageBox.Show(String.Concat("Модуль ", s_name, " имеет ", i_Slot0, " регион в Slot_0."));

					e32_vbase_r = (int)(e2.vbase);
					write_text_e32 = Convert.ToString(e32_vbase_r, toBase: 16);
					textBox1.Enabled = true;
					textBox1.Text = write_text_e32;

					o32_realaddr_r = (int)(o32roms[index_Slot0[0]].realaddr);
					write_text_o32_Slot0 = Convert.ToString(o32_realaddr_r, toBase: 16);
					textBox2.Enabled = true;
					textBox2.Text = write_text_o32_Slot0;
				}
				else if (e2.vbase > 0x02000000 && i_Slot0 == 0)
				{
					MessageBox.Show(String.Concat("Модуль ", s_name, " не имеет регионов в Slot_0."));
					e32_vbase_r = (int)(e2.vbase);
					write_text_e32 = Convert.ToString(e32_vbase_r, toBase: 16);
					textBox1.Enabled = true;
					textBox1.Text = write_text_e32;
				}


				e32_objcnt_r = (int)(e2.objcnt);
				write_text_cnt_e32_objcnt = Convert.ToString(e32_objcnt_r, toBase: 16);
				label8.Text = write_text_cnt_e32_objcnt;

				physlast_r = (int)(RomLDR.G.ROMHDR.physlast);
			}
		}

		/// <summary>
		/// Dumps a chosen .nb0 into OUT/. The file dialog changes the current directory, since
		/// RestoreDirectory is left false, so the directory is set back to AppPath before Dump
		/// writes its relative OUT/ paths. AppPath is taken from the current directory on the first
		/// click of any handler and kept after that.
		/// </summary>
		private void button1_Click(object sender, EventArgs e)
		{
			string name = null, CurrentDir = null;

			label2.Text = " ";

			CurrentDir = System.Environment.CurrentDirectory;
			if (AppPath == null)
			{
				AppPath = CurrentDir;
			}

			openFileDialog1.Filter = "NB0|*.nb0";
			openFileDialog1.FilterIndex = 1;
			openFileDialog1.Title = "Открыть исходный файл прошивки в формате .nb0.";

			if (openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				name = openFileDialog1.FileName;
				System.Environment.CurrentDirectory = AppPath;
				Dump(name);
			}

			label2.Text = "dump .nb0 OK!!!";
		}

		/// <summary>
		/// Writes OUT/MAP_PHYSICAL.txt and OUT/MAP_VIRTUAL.txt from the current texts through
		/// CreateMap.
		/// </summary>
		private void button2_Click(object sender, System.EventArgs e)
		{
			label2.Text = " ";

			CreateMap();

			label2.Text = "write maps OK!!!";

		}

		/// <summary>
		/// Builds a flat .nb0 at the chosen path from what OUT/ holds, through Write.
		/// </summary>
		private void button3_Click(object sender, EventArgs e)
		{
			string name = null, CurrentDir = null;

			label2.Text = " ";

			CurrentDir = System.Environment.CurrentDirectory;
			if (AppPath == null)
			{
				AppPath = CurrentDir;
			}

			saveFileDialog1.Filter = "NB0|*.nb0";
			saveFileDialog1.FilterIndex = 1;
			saveFileDialog1.RestoreDirectory = true;
			saveFileDialog1.Title = "Сохранить файл прошивки в формате .nb0.";

			if (saveFileDialog1.ShowDialog() == DialogResult.OK)
			{
				name = saveFileDialog1.FileName;
				Environment.CurrentDirectory = AppPath;
				Write(name);
			}

			label2.Text = "write .nb0 OK!!!";
		}

		/// <summary>
		/// Pads a chosen file with zero bytes up to a size. When checkBox3 is clear, the size is
		/// typed in textBox10 as a decimal number; when it is set, the size is the length of
		/// another chosen file and is shown back in textBox10. The target must be shorter than that
		/// size. Example: a 1000-byte file and a size of 4096 get 3096 zeros starting at offset
		/// 1000.
		/// </summary>
		private void button5_Click(object sender, EventArgs e)
		{
			int file_size, i;
			string CurrentDir = null, name;
			FileInfo srcFileinfo;

			long File_Length;
			string size_source_name;
			FileInfo size_source_info;

			BinaryWriter binaryWriter;

			if (checkBox3.Checked != true)
			{
				CurrentDir = System.Environment.CurrentDirectory;
				if (AppPath == null)
				{
					AppPath = CurrentDir;
				}

				// NumberStyles.Number with a null provider accepts the current culture's group
				// separators and a sign.
				if (!int.TryParse(textBox10.Text, NumberStyles.Number, null, out file_size))
				{
					MessageBox.Show("Ошибка! Размер задан неверно.");
					return;
				}

				openFileDialog1.Filter = "All|*.*";
				openFileDialog1.Title = "Открыть файл, в который дописываем нули, до заданной длинны.";

				if (openFileDialog1.ShowDialog() == DialogResult.OK)
				{
					name = openFileDialog1.FileName;
					System.Environment.CurrentDirectory = AppPath;

					srcFileinfo = new FileInfo(name);

					File_Length = srcFileinfo.Length;

					int src_size = (int)File_Length;
					if (file_size <= src_size)
					{
						MessageBox.Show("           Ошибка! Заданный размер , \n меньше или равен размеру файла приемика.");
						return;
					}
					else
					{
						int file_size_difference = file_size - src_size;

						// OpenWrite keeps the existing bytes, and writing starts at the old end.
						binaryWriter = new BinaryWriter(File.OpenWrite(name));

						binaryWriter.BaseStream.Seek(src_size, SeekOrigin.Begin); //позиция начала записи байт

						for (i = 0; i < file_size_difference; i++)
						{
							binaryWriter.Write((byte)0x00);
						}

						binaryWriter.Close();

						MessageBox.Show("Файл дополнен нулями, до длинны " + file_size + " байт.");
					}
				}
			}
			else
			{
				CurrentDir = System.Environment.CurrentDirectory;
				if (AppPath == null)
				{
					AppPath = CurrentDir;
				}

				openFileDialog1.Filter = "All|*.*";
				openFileDialog1.FilterIndex = 1;
				openFileDialog1.Title = "Открыть файл, по размеру которого дописываем нули.";

				if (openFileDialog1.ShowDialog() == DialogResult.OK)
				{
					size_source_name = openFileDialog1.FileName;

					size_source_info = new FileInfo(size_source_name);

					File_Length = size_source_info.Length;

					file_size = (int)File_Length;

					textBox10.Text = Convert.ToString(file_size, toBase: 10);

					openFileDialog1.Filter = "All|*.*";
					openFileDialog1.FilterIndex = 1;
					openFileDialog1.Title = "Открыть файл, в который дописываем нули.";

					if (openFileDialog1.ShowDialog() == DialogResult.OK)
					{
						name = openFileDialog1.FileName;
						System.Environment.CurrentDirectory = AppPath;

						srcFileinfo = new FileInfo(name);

						File_Length = srcFileinfo.Length;

						int src_size = (int)File_Length;
						if (file_size <= src_size)
						{
							MessageBox.Show("Ошибка! Размер файла источника, \n меньше или равен размеру файла приемика.");
							return;
						}
						else
						{
							int file_size_difference = file_size - src_size;

							binaryWriter = new BinaryWriter(File.OpenWrite(name));

							binaryWriter.BaseStream.Seek(src_size, SeekOrigin.Begin); //позиция начала записи байт

							for (i = file_size_difference; i > 0; i--)
							{
								binaryWriter.Write((byte)0x00);
							}

							binaryWriter.Close();

							MessageBox.Show("Файл дополнен нулями, до длинны " + file_size + " байт.");
						}
					}
				}
			}
		}

		/// <summary>
		/// Gives every item of OUT/ a new packed position through CreateAllocMap.
		/// </summary>
		private void button7_Click(object sender, EventArgs e)
		{
			label2.Text = " ";

			CreateAllocMap();

			label2.Text = "realloc P OK!!!";
		}

		/// <summary>
		/// Adds a chosen file. Its data are compressed into OUT/FILES under its own name, and a
		/// .imageinfo.txt beside it describes the entry. The positions written there are random
		/// 4-byte-aligned values; CreateAllocMap gives every file new ones.
		/// </summary>
		private void button9_Click(object sender, EventArgs e)//выбор файла, добавление
		{
			string name=null, CurrentDir=null, FileName=null;
			FileInfo srcFileinfo = null;
			TextWriter file = null;
			BinaryWriter binaryWriter;

			long FileTime, srcFileinfo_Length = 0;
			byte[] source = null, dest = null;
			int compSize;
			IntPtr src, dst;

			Random rand;
			int random_offset;


			CurrentDir = System.Environment.CurrentDirectory;
			if (AppPath == null)
			{
				AppPath = CurrentDir;
			}

			openFileDialog1.Filter = "All|*.*";
			if (openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				name = openFileDialog1.FileName;
				System.Environment.CurrentDirectory = AppPath;

				srcFileinfo = new FileInfo(name);

				srcFileinfo_Length = srcFileinfo.Length;

				FileName = srcFileinfo.Name;

				int src_size = (int)srcFileinfo_Length;

				DateTime time = File.GetCreationTime(name);
				FileTime = time.ToFileTime();

				// сжатие
				dest = new byte[src_size];

				source = File.ReadAllBytes(name);
				// Both arrays are pinned for the native call and released right after it. The
				// output buffer is the size of the input, and a result of -1 stops before anything
				// is written.
				GCHandle hsrc = GCHandle.Alloc(source, GCHandleType.Pinned), hdst = GCHandle.Alloc(dest, GCHandleType.Pinned);
				src = Marshal.UnsafeAddrOfPinnedArrayElement(source, 0);
				dst = Marshal.UnsafeAddrOfPinnedArrayElement(dest, 0);

				compSize = Module1.CECompress(src, (uint)src_size, dst, (uint)src_size, 1u, 4096u);
				hsrc.Free();
				hdst.Free();
				if (compSize == -1)
				{
					MessageBox.Show("Ошибка компрессии файла. Файл не будет добавлен");
					return;
				}

				binaryWriter = new BinaryWriter(File.Create("OUT/FILES/" + FileName));

				binaryWriter.BaseStream.Seek(0, SeekOrigin.Begin);
				binaryWriter.Write(dest, 0, compSize);

				binaryWriter.Close();

				rand = new Random();

				file = new StreamWriter(File.Create("OUT/FILES/" + FileName + ".imageinfo.txt"));

				file.WriteLine(string.Format("  File name: {0}", FileName));

				string extension = srcFileinfo.Extension;
				// The attribute word depends only on the extension. The X8 format has no effect on
				// a string argument, so the text is written as given.
				if (extension == ".hv" || extension == ".fdf")
				{
					file.WriteLine(string.Format("   {0,-23}{1:X8}", "dwFileAttributes:", "00000807"));
				}
				else if (extension == ".exe" || extension == ".dll")
				{
					file.WriteLine(string.Format("   {0,-23}{1:X8}", "dwFileAttributes:", "00000801"));
				}
				else
				{
					file.WriteLine(string.Format("   {0,-23}{1:X8}", "dwFileAttributes:", "00000820"));
				}
				// ftTime is the creation time as a FILETIME value in 16 hex digits; both sizes are
				// written in hex as well.
				file.WriteLine(string.Format("   {0,-23}{1:X16}", "ftTime:", FileTime));
				file.WriteLine(string.Format("   {0,-23}{1:X8}", "nRealFileSize:", src_size));
				file.WriteLine(string.Format("   {0,-23}{1:X8}", "nCompFileSize:", compSize));


				// Addition binds tighter than &, so this rounds up to a multiple of 4: 0x3001
				// becomes 0x3004, and 0x3004 stays.
				random_offset = rand.Next(0x00003000, 0x00030000) + 4 - 1 & -4;
				file.WriteLine(string.Format("   {0,-21}P+{1:X8}", "lpszFileName:", random_offset));

				random_offset = rand.Next(0x00005000, 0x00030000) + 4 - 1 & -4;
				file.WriteLine(string.Format("   {0,-21}P+{1:X8}", "ulLoadOffset:", random_offset));

				file.Close();

				label24.Text = String.Concat(FileName, " add as file");
			}
		}

		/// <summary>
		/// Decompresses a chosen file into OUT/DECOMPRESSFILES under AppPath. The result must fit a
		/// buffer ten times the input size, and a result of -1 writes nothing. The name goes into
		/// the shared FileName field.
		/// </summary>
		private void button13_Click(object sender, EventArgs e)
		{
			long srcFileinfo_Length;
			string name = null, CurrentDir = null;
			FileInfo srcFileinfo;

			byte[] source;
			byte[] dest;
			IntPtr src, dst;
			int dstSize;

			BinaryWriter fs;

			CurrentDir = System.Environment.CurrentDirectory;
			if (AppPath == null)
			{
				AppPath = CurrentDir;
			}

			openFileDialog1.Filter = "All|*.*";
			if (openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				name = openFileDialog1.FileName;
				System.Environment.CurrentDirectory = AppPath;

				srcFileinfo = new FileInfo(name);

				srcFileinfo_Length = srcFileinfo.Length;

				FileName = srcFileinfo.Name;

				Directory.CreateDirectory(Path.Combine(AppPath, "OUT/DECOMPRESSFILES"));

				dest = new byte[srcFileinfo_Length * 10];

				source = File.ReadAllBytes(name);
				GCHandle hsrc = GCHandle.Alloc(source, GCHandleType.Pinned), hdst = GCHandle.Alloc(dest, GCHandleType.Pinned);
				src = Marshal.UnsafeAddrOfPinnedArrayElement(source, 0);
				dst = Marshal.UnsafeAddrOfPinnedArrayElement(dest, 0);

				dstSize = Module1.CEDecompress(src, (uint)srcFileinfo_Length, dst, (uint)(srcFileinfo_Length * 10), 0u, 1u, 4096u);
				hsrc.Free();
				hdst.Free();
				if (dstSize == -1)
				{
					MessageBox.Show("Ошибка декомпрессии региона. Модуль не будет добавлен");
					return;
				}

				fs = new BinaryWriter(File.Create(Path.Combine(AppPath, "OUT/DECOMPRESSFILES", FileName)));
				fs.BaseStream.Seek(0, SeekOrigin.Begin);
				fs.Write(dest, 0, dstSize);
				fs.Close();
			}
		}

		/// <summary>
		/// Compresses a chosen file into OUT/COMPRESSFILES with the same call as button9, using an
		/// output buffer the size of the input.
		/// </summary>
		private void button14_Click(object sender, EventArgs e)
		{
			long srcFileinfo_Length;
			string name = null, CurrentDir = null;
			FileInfo srcFileinfo;

			byte[] source;
			byte[] dest;
			IntPtr src, dst;
			int dstSize;

			BinaryWriter fs;

			CurrentDir = System.Environment.CurrentDirectory;
			if (AppPath == null)
			{
				AppPath = CurrentDir;
			}

			openFileDialog1.Filter = "All|*.*";
			if (openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				name = openFileDialog1.FileName;
				System.Environment.CurrentDirectory = AppPath;

				srcFileinfo = new FileInfo(name);

				srcFileinfo_Length = srcFileinfo.Length;

				FileName = srcFileinfo.Name;

				Directory.CreateDirectory(Path.Combine(AppPath, "OUT/COMPRESSFILES"));

				dest = new byte[srcFileinfo_Length];

				source = File.ReadAllBytes(name);
				GCHandle hsrc = GCHandle.Alloc(source, GCHandleType.Pinned), hdst = GCHandle.Alloc(dest, GCHandleType.Pinned);
				src = Marshal.UnsafeAddrOfPinnedArrayElement(source, 0);
				dst = Marshal.UnsafeAddrOfPinnedArrayElement(dest, 0);

				dstSize = Module1.CECompress(src, (uint)srcFileinfo_Length, dst, (uint)srcFileinfo_Length, 1u, 4096u);
				hsrc.Free();
				hdst.Free();

				if (dstSize == -1)
				{
					MessageBox.Show("Ошибка компрессии региона. Модуль не будет добавлен");
					return;
				}

				fs = new BinaryWriter(File.Create(Path.Combine(AppPath, "OUT/COMPRESSFILES", FileName)));
				fs.BaseStream.Seek(0, SeekOrigin.Begin);
				fs.Write(dest, 0, dstSize);
				fs.Close();
			}
		}

		/// <summary>
		/// Converts a chosen .bin into a flat image beside it, named with .nb0 appended; rom.bin
		/// gives rom.bin.nb0.
		/// </summary>
		private void button15_Click(object sender, EventArgs e)
		{
			string name, CurrentDir;

			CurrentDir = System.Environment.CurrentDirectory;
			if (AppPath == null)
			{
				AppPath = CurrentDir;
			}

			openFileDialog1.Filter = "bin|*.bin";
			if (openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				name = openFileDialog1.FileName;
				System.Environment.CurrentDirectory = AppPath;
				BIN_NB0(name, savename: name + ".nb0");
			}
		}

		/// <summary>
		/// Converts a chosen .nb0 into a .bin through NB0_BIN. Both dialogs restore the current
		/// directory, and it is still set to AppPath before the call.
		/// </summary>
		private void button16_Click(object sender, EventArgs e)
		{
			string name, CurrentDir, nb0_name;

			CurrentDir = System.Environment.CurrentDirectory;
			if (AppPath == null)
			{
				AppPath = CurrentDir;
			}

			openFileDialog1.Filter = "nb0|*.nb0";
			openFileDialog1.RestoreDirectory = true;
			openFileDialog1.Title = "Открыть исходный файл в формате .nb0.";

			if (openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				nb0_name = openFileDialog1.FileName;

				saveFileDialog1.Filter = "bin|*.bin";
				saveFileDialog1.RestoreDirectory = true;
				saveFileDialog1.Title = "Сохранить файл в формате .bin.";

				if (saveFileDialog1.ShowDialog() == DialogResult.OK)
				{
					name = saveFileDialog1.FileName;
					System.Environment.CurrentDirectory = AppPath;
					NB0_BIN(nb0_name, name);
				}
			}
		}

		private void button17_Click(object sender, EventArgs e)
		{
			string name, CurrentDir;

			CurrentDir = System.Environment.CurrentDirectory;
			if (AppPath == null)
			{
				AppPath = CurrentDir;
			}

			openFileDialog1.Filter = "bin|*.bin";
			openFileDialog1.Title = "Открыть исходный файл в формате .bin.";
			if (openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				name = openFileDialog1.FileName;
				System.Environment.CurrentDirectory = AppPath;
				// The .bin is converted into a temporary BIN.nb0 in the application folder,
				// dumped, and then deleted. A file of unknown format leaves no BIN.nb0, and OUT/ is
				// kept as it was.
				BIN_NB0(name, savename: "BIN.nb0");
				// BIN_NB0 got a relative name, resolved against the current directory that was
				// just set to AppPath, so this absolute path names the same file.
				if (!File.Exists(Path.Combine(AppPath, "BIN.nb0")))
				{
					return;
				}
				Dump(Path.Combine(AppPath, "BIN.nb0"));
				File.Delete(Path.Combine(AppPath, "BIN.nb0"));
			}

			label2.Text = "dump .bin OK!!!";
		}

		/// <summary>
		/// Builds the image into _.nb0 under AppPath, converts it to the chosen .bin and removes
		/// the temporary file. File.Delete does not throw for a missing file, so the delete also
		/// runs safely after a cancelled dialog.
		/// </summary>
		private void button18_Click(object sender, EventArgs e)
		{
			string name, CurrentDir, nb0_name;

			CurrentDir = System.Environment.CurrentDirectory;
			if (AppPath == null)
			{
				AppPath = CurrentDir;
			}

			saveFileDialog1.Filter = "bin|*.bin";
			saveFileDialog1.RestoreDirectory = true;
			saveFileDialog1.Title = "Сохранить файл прошивки в формате .bin.";

			if (saveFileDialog1.ShowDialog() == DialogResult.OK)
			{
				name = saveFileDialog1.FileName;
				System.Environment.CurrentDirectory = AppPath;

				Write(nb0_name = Path.Combine(AppPath, "_.nb0"));
				NB0_BIN(nb0_name, name);
			}

			File.Delete(Path.Combine(AppPath, "_.nb0"));

			label2.Text = " write .bin OK!!!";
		}

		/// <summary>
		/// Deletes a file entry: the chosen description text and the data file beside it. The data
		/// file's name is the chosen path minus its last 14 characters, the length of
		/// .imageinfo.txt, so OUT/FILES/a.dll.imageinfo.txt leads to OUT/FILES/a.dll.
		/// </summary>
		private void button22_Click(object sender, EventArgs e)
		{
			string CurrentDir, name;
			FileInfo srcFileinfo = null;
			char[] StrToArr = null;

			CurrentDir = System.Environment.CurrentDirectory;
			if (AppPath == null)
			{
				AppPath = CurrentDir;
			}

			openFileDialog1.InitialDirectory = "OUT/FILES/";
			openFileDialog1.Filter = "txt|*.txt";
			openFileDialog1.Title = "Выберите файл описания удаляемого файл.";
			if (openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				name = openFileDialog1.FileName;
				System.Environment.CurrentDirectory = AppPath;

				srcFileinfo = new FileInfo(name);

				FileName = srcFileinfo.Name;

				File.Delete(name);

				StrToArr = name.ToCharArray();
				Array.Resize(ref StrToArr, name.Length - 14);

				string File_Name_Rezize = "";

				for (int i = 0; i < name.Length - 14; i++)
				{
					File_Name_Rezize += StrToArr[i];
				}

				if (File.Exists(File_Name_Rezize))
				{
					File.Delete(File_Name_Rezize);
				}

				label24.Text = String.Concat(FileName, " delete OK!");
			}
		}

		/// <summary>
		/// Deletes a module: its description text and the folder of the same name without .txt. For
		/// example, OUT/MODULES/a.dll.txt goes along with OUT/MODULES/a.dll/ and its region files.
		/// </summary>
		private void button21_Click(object sender, EventArgs e)
		{
			string name, CurrentDir;
			char[] StrToArr = null;

			CurrentDir = System.Environment.CurrentDirectory;
			if (AppPath == null)
			{
				AppPath = CurrentDir;
			}

			openFileDialog1.InitialDirectory = "OUT/MODULES/";
			openFileDialog1.Filter = "txt|*.txt";
			openFileDialog1.Title = "Выберите файл описания удаляемого модуля.";
			if (openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				name = openFileDialog1.FileName;
				System.Environment.CurrentDirectory = AppPath;

				StrToArr = name.ToCharArray();
				Array.Resize(ref StrToArr, name.Length - 4);
				File.Delete(name);

				string File_Name_Rezize = "";

				for (int i = 0; i < name.Length - 4; i++)
				{
					File_Name_Rezize += StrToArr[i];
				}

				if (Directory.Exists(File_Name_Rezize))
				{
					Directory.Delete(File_Name_Rezize, true);
				}

				label24.Text = "module delete OK!";
			}
		}

		/// <summary>
		/// Shows the free bytes of slot 0 and slot 1 in hex.
		/// </summary>
		private void button4_Click(object sender, EventArgs e)
		{
			Scan();
		}

		/// <summary>
		/// Moves the module loaded by button6. Each shift is the new address minus the old one in
		/// unsigned 32-bit arithmetic, so a move down wraps and still adds up correctly: 0x01E00000
		/// - 0x01F00000 gives 0xFFF00000, and 0x01F00000 + 0xFFF00000 wraps to 0x01E00000. The
		/// boxes must hold hex; Convert.ToUInt32 throws otherwise.
		/// </summary>
		private void button8_Click(object sender, EventArgs e)
		{
			// Each enabled box holds the new address of its group; a disabled one leaves it.
			RelocModule(s_name,
				textBox1.Enabled ? Convert.ToUInt32(textBox1.Text, 16) - (uint)e32_vbase_r : 0,
				textBox2.Enabled ? Convert.ToUInt32(textBox2.Text, 16) - (uint)o32_realaddr_r : 0,
				textBox4.Enabled ? Convert.ToUInt32(textBox4.Text, 16) - (uint)o32_realaddr_ram_r : 0);

			label16.Text = String.Concat(s_name, " reloc OK!");
		}

		/// <summary>
		/// Moves the module of the chosen text to the highest free 0x10000-aligned place in slot 1,
		/// between 0x02000000 and 0x04000000.
		/// </summary>
		private void button10_Click(object sender, EventArgs e)
		{
			string name, CurrentDir;

			CurrentDir = System.Environment.CurrentDirectory;
			if (AppPath == null)
			{
				AppPath = CurrentDir;
			}

			openFileDialog1.InitialDirectory = "OUT/MODULES/";
			openFileDialog1.Filter = "txt|*.txt";
			openFileDialog1.Title = "Выберите файл описания перемещаемого модуля.";
			if (openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				name = Path.GetFileNameWithoutExtension(openFileDialog1.FileName);
				System.Environment.CurrentDirectory = AppPath;

				if (RelocTop(name, 0x02000000, 0x04000000))
				{
					label24.Text = String.Concat(name, " reloc on top OK!");
				}
			}
		}

		/// <summary>
		/// Adds a PE file as a module. The headers fill a new e32 record, each section becomes a
		/// compressed region file (S000, S001 and so on) under OUT/MODULES/name/, and the TOC entry
		/// and e32 and o32 texts are written through RomLDR. The image positions are random
		/// 4-byte-aligned values above physfirst until CreateAllocMap repacks them.
		/// </summary>
		private void button11_Click(object sender, EventArgs e)
		{
			string name, CurrentDir, dir;
			byte[] pe, dest;
			int compSize, i, nt, opt, sec;
			RomLDR.TOCentry entry = new RomLDR.TOCentry();
			RomLDR.e32_rom e32 = new RomLDR.e32_rom();
			RomLDR.o32_rom[] o32s;
			Random rand = new Random();

			CurrentDir = System.Environment.CurrentDirectory;
			if (AppPath == null)
			{
				AppPath = CurrentDir;
			}

			openFileDialog1.Filter = "PE|*.exe;*.dll";
			openFileDialog1.Title = "Открыть модуль в формате PE (.exe, .dll).";
			if (openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				name = openFileDialog1.FileName;
				System.Environment.CurrentDirectory = AppPath;

				FileName = Path.GetFileName(name);
				dir = "OUT/MODULES/" + FileName + "/";
				RomLDR.G.ROMHDR = new RomLDR.ROMHDR();
				RomLDR.G.ROMHDR.ReadFromText("OUT/ROMHDR.txt");

				// The file header follows the PE signature, the optional header follows it.
				pe = File.ReadAllBytes(name);
				// e_lfanew at 0x3C locates the PE signature. The file header's section count,
				// timestamp, optional-header size and characteristics sit at +6, +8, +20 and +22.
				// The optional-header offsets used (entry point 16, image base 28, image size 56,
				// subsystem 68, data directories 96) follow the 32-bit PE layout.
				nt = BitConverter.ToInt32(pe, 0x3C);
				opt = nt + 24;
				sec = opt + BitConverter.ToUInt16(pe, nt + 20);

				o32s = new RomLDR.o32_rom[BitConverter.ToUInt16(pe, nt + 6)];
				e32.objcnt = (ushort)o32s.Length;
				e32.imageflags = BitConverter.ToUInt16(pe, nt + 22);
				e32.timestamp = BitConverter.ToUInt32(pe, nt + 8);
				e32.entryrva = BitConverter.ToUInt32(pe, opt + 16);
				e32.vbase = BitConverter.ToUInt32(pe, opt + 28);
				e32.subsysmajor = BitConverter.ToUInt16(pe, opt + 48);
				e32.subsysminor = BitConverter.ToUInt16(pe, opt + 50);
				e32.vsize = BitConverter.ToUInt32(pe, opt + 56);
				e32.subsys = BitConverter.ToUInt16(pe, opt + 68);
				e32.stackmax = BitConverter.ToUInt32(pe, opt + 72);
				// unit receives the data directories as rva and size pairs: unit[2k] and
				// unit[2k+1] describe directory k, so unit[10] and unit[11], which RelocModule
				// reads, hold the base relocation table.
				for (i = 0; i < e32.unit.Length; i++)
				{
					e32.unit[i] = BitConverter.ToUInt32(pe, opt + 96 + i * 4);
				}

				Directory.CreateDirectory(dir);
				for (i = 0; i < o32s.Length; i++, sec += 40)
				{
					o32s[i] = new RomLDR.o32_rom();
					// A section header is 40 bytes long: virtual size at +8, rva at +12, raw size
					// at +16, raw data offset at +20 and characteristics at +36. Flag 0x00002000
					// is added because every region here is stored compressed, and RelocModule
					// decompresses exactly the regions that carry it.
					o32s[i].vsize = BitConverter.ToUInt32(pe, sec + 8);
					o32s[i].rva = BitConverter.ToUInt32(pe, sec + 12);
					o32s[i].realaddr = e32.vbase + o32s[i].rva;
					o32s[i].flags = BitConverter.ToUInt32(pe, sec + 36) | 0x00002000;

					// The raw section bytes are compressed straight from the PE array into a
					// buffer of the same length; a result of -1 removes the folder made above and
					// stops.
					dest = new byte[BitConverter.ToInt32(pe, sec + 16)];
					fixed (byte* src = pe, dst = dest)
					{
						compSize = Module1.CECompress((IntPtr)(src + BitConverter.ToInt32(pe, sec + 20)), (uint)dest.Length, (IntPtr)dst, (uint)dest.Length, 1u, 4096u);
					}
					if (compSize == -1)
					{
						MessageBox.Show("Ошибка компрессии региона. Модуль не будет добавлен");
						Directory.Delete("OUT/MODULES/" + FileName, true);
						File.Delete("OUT/MODULES/" + FileName + ".txt");
						return;
					}
					// The region file holds only the compressed bytes, and psize records their
					// count.
					Array.Resize(ref dest, compSize);
					File.WriteAllBytes(dir + "S" + i.ToString("000"), dest);

					o32s[i].psize = (uint)compSize;
					o32s[i].dataptr = RomLDR.G.ROMHDR.physfirst + (uint)(rand.Next(0x00005000, 0x00030000) + 4 - 1 & -4);
				}

				// nFileSize is the whole PE length. ulLoadOffset is the image base, which
				// ReadItems uses first when sorting modules.
				entry.dwFileAttributes = 0x00000801;
				entry.ftTime = (ulong)File.GetCreationTime(name).ToFileTime();
				entry.nFileSize = (uint)pe.Length;
				entry.NameOffset = RomLDR.G.ROMHDR.physfirst + (uint)(rand.Next(0x00003000, 0x00030000) + 4 - 1 & -4);
				entry.E32Offset = RomLDR.G.ROMHDR.physfirst + (uint)(rand.Next(0x00003000, 0x00030000) + 4 - 1 & -4);
				entry.O32Offset = RomLDR.G.ROMHDR.physfirst + (uint)(rand.Next(0x00003000, 0x00030000) + 4 - 1 & -4);
				entry.ulLoadOffset = e32.vbase;

				e32.WriteToText(FileName, o32s, null, new Dictionary<string, RomLDR.COPYentry>());
				entry.WriteToText(FileName);

				label24.Text = String.Concat(FileName, " add as module");
			}
		}

		/// <summary>
		/// Resolves virtual overlaps. Modules are taken in ReadItems order (load offset, then
		/// name), and a module whose pages overlap any earlier module's pages is moved to the top
		/// of its own slot through RelocTop. Its pages are then recorded either way. When RelocTop
		/// finds no room, the module stays where it is and its old pages are recorded.
		/// </summary>
		private void button12_Click(object sender, EventArgs e)
		{
			HdrItem hdr;
			List<long[]> placed = new List<long[]>(), dlls = new List<long[]>(), ranges;

			label2.Text = " ";

			ReadItems(out hdr);
			foreach (ModuleEntryItem m in hdr.tocs)
			{
				// Page ranges are half-open: [0x1000, 0x3000) and [0x3000, 0x4000) do not overlap.
				ranges = UsedRanges(m.nameitem.name, true);
				// A module that overlaps one before it moves to the top of its own slot; the
				// modules at 0x00010000 stay.
				if (m.e32s.e32.vbase != 0x00010000 && ranges.Exists(r => placed.Exists(q => q[0] < r[1] && r[0] < q[1])))
				{
					if (m.e32s.e32.vbase < 0x02000000)
					{
						RelocTop(m.nameitem.name, 0x00010000, 0x02000000);
					}
					else
					{
						RelocTop(m.nameitem.name, 0x02000000, 0x04000000);
					}
					// The ranges are read again from the texts RelocTop rewrote.
					ranges = UsedRanges(m.nameitem.name, true);
				}
				placed.AddRange(ranges);
				// dllfirst..dlllast span the DLL regions in slots 0 and 1 alone.
				if (m.e32s.e32.vbase != 0x00010000)
				{
					dlls.AddRange(ranges.FindAll(r => r[0] < 0x04000000));
				}
			}

			// The header is read again because UsedRanges and RelocModule replace RomLDR.G.ROMHDR;
			// only the two DLL bounds change before it is written back. Example: ranges
			// [0x01F00000, 0x01F20000) and [0x03000000, 0x03010000) give dllfirst 0x01F00000 and
			// dlllast 0x03010000.
			RomLDR.G.ROMHDR.ReadFromText("OUT/ROMHDR.txt");
			RomLDR.G.ROMHDR.dllfirst = (uint)dlls.Min(r => r[0]);
			RomLDR.G.ROMHDR.dlllast = (uint)dlls.Max(r => r[1]);
			RomLDR.G.ROMHDR.WriteToText();

			label2.Text = "realloc V OK!!!";
		}

		/// <summary>
		/// Free bytes of slot 0 and slot 1: those that no module region covers.
		/// </summary>
		private void Scan()
		{
			// No module name equals null, so with only false every module's pages count.
			List<long[]> used = UsedRanges(null, false);

			label14.Text = Convert.ToString(FreeBytes(used, 0x00000000, 0x02000000), 16);
			label19.Text = Convert.ToString(FreeBytes(used, 0x02000000, 0x04000000), 16);
		}

		/// <summary>
		/// Counts the bytes of lo..hi that no range covers, sweeping over the ranges sorted by
		/// start. end is the highest covered address so far, so overlaps are subtracted once and
		/// parts outside lo..hi are ignored. Example: lo 0, hi 0x10000 and ranges [0x1000, 0x3000)
		/// and [0x2000, 0x5000) subtract 0x2000 and then 0x2000 more, leaving 0xC000.
		/// </summary>
		private static long FreeBytes(List<long[]> used, long lo, long hi)
		{
			long free = hi - lo, end = lo, start;

			foreach (long[] r in used.OrderBy(r => r[0]))
			{
				start = Math.Max(r[0], end);
				if (Math.Min(r[1], hi) > start)
				{
					free -= Math.Min(r[1], hi) - start;
					end = Math.Min(r[1], hi);
				}
			}
			return free;
		}

		/// <summary>
		/// The pages each module region covers: of the module name alone (only), or of all
		/// modules but name.
		/// </summary>
		private List<long[]> UsedRanges(string name, bool only)
		{
			List<long[]> used = new List<long[]>();
			RomLDR.e32_rom e32 = new RomLDR.e32_rom();

			// RomLDR.G.ROMHDR is replaced with a fresh copy from text before the module texts are
			// read; one e32 object is reused for every module.
			RomLDR.G.ROMHDR = new RomLDR.ROMHDR();
			RomLDR.G.ROMHDR.ReadFromText("OUT/ROMHDR.txt");
			foreach (string path in Directory.GetFiles("OUT/MODULES/", "*.txt"))
			{
				if ((Path.GetFileNameWithoutExtension(path) == name) == only)
				{
					foreach (RomLDR.o32_rom o32 in e32.ReadFromText(Path.GetFileNameWithoutExtension(path), new Dictionary<string, RomLDR.COPYentry>()))
					{
						// Each region spans from its real address over its vsize rounded up to a
						// page: vsize 0x1234 covers 0x2000 bytes, and vsize 0 covers none.
						used.Add(new long[] { o32.realaddr, o32.realaddr + ((o32.vsize + 0xFFFL) & ~0xFFFL) });
					}
				}
			}
			return used;
		}

		/// <summary>
		/// Moves the module to the highest free range of lo..hi that fits it, 0x10000-aligned.
		/// </summary>
		private bool RelocTop(string name, long lo, long hi)
		{
			// Candidates step downward. The first is hi minus the module's vsize, aligned down to
			// 0x10000, and each collision restarts below the start of the range hit. Every step is
			// strictly lower than the last, so the loop ends once start drops below lo. Example:
			// hi 0x04000000 and vsize 0x23000 try 0x03FD0000; a module at [0x03FE0000, 0x04000000)
			// pushes the next try to 0x03FB0000.
			List<long[]> used = UsedRanges(name, false);
			RomLDR.e32_rom e32 = new RomLDR.e32_rom();
			long start;
			long[] hit;

			e32.ReadFromText(name, new Dictionary<string, RomLDR.COPYentry>());
			for (start = (hi - e32.vsize) & ~0xFFFFL; start >= lo; start = (hit[0] - e32.vsize) & ~0xFFFFL)
			{
				hit = used.Find(r => r[0] < start + e32.vsize && start < r[1]);
				if (hit == null)
				{
					// Only dVbase is passed, so RAM regions stay put, and so do the Slot 0 regions
					// of a module not wholly in Slot 0.
					RelocModule(name, (uint)start - e32.vbase, 0, 0);
					return true;
				}
			}
			MessageBox.Show(String.Concat("Нет свободного места для модуля ", name, "."));
			return false;
		}

		/// <summary>
		/// Moves a module: its Slot 0 regions by dSlot0 (by dVbase when the whole module is in
		/// Slot 0), its RAM regions by dRam, the rest by dVbase, and fixes up its data from the
		/// base relocation blocks at unit FIX.
		/// </summary>
		private void RelocModule(string name, uint dVbase, uint dSlot0, uint dRam)
		{
			Dictionary<string, RomLDR.COPYentry> copyEntries = new Dictionary<string, RomLDR.COPYentry>();
			RomLDR.e32_rom e32 = new RomLDR.e32_rom();
			RomLDR.o32_rom[] o32s;
			RomLDR.COPYentry copy;
			byte[][] data;
			uint[] shift;
			uint fix, size, rva, value;
			int i, j, k, n;
			bool slot0;

			RomLDR.G.ROMHDR = new RomLDR.ROMHDR();
			RomLDR.G.ROMHDR.ReadFromText("OUT/ROMHDR.txt");
			o32s = e32.ReadFromText(name, copyEntries);
			data = new byte[o32s.Length][];
			shift = new uint[o32s.Length];
			// slot0 holds only when the base and every region lie below 0x02000000; in that case
			// the Slot 0 regions follow dVbase instead of dSlot0.
			slot0 = e32.vbase < 0x02000000 && Array.TrueForAll(o32s, o => o.realaddr < 0x02000000);

			for (i = 0; i < o32s.Length; i++)
			{
				data[i] = File.ReadAllBytes("OUT/MODULES/" + name + "/S" + i.ToString("000"));
				if ((o32s[i].flags & 0x00002000) != 0)
				{
					// The decompression buffer is one page larger than the region's vsize, and a
					// result of -1 returns before any file is rewritten.
					byte[] dest = new byte[o32s[i].vsize + 0x1000];
					fixed (byte* src = data[i], dst = dest)
					{
						n = Module1.CEDecompress((IntPtr)src, (uint)data[i].Length, (IntPtr)dst, (uint)dest.Length, 0u, 1u, 4096u);
					}
					if (n == -1)
					{
						MessageBox.Show("Ошибка декомпрессии региона. Модуль не будет перемещен");
						return;
					}
					Array.Resize(ref dest, n);
					data[i] = dest;
				}
				// RAM is checked first: a region above physlast takes dRam, a Slot 0 region of a
				// split module takes dSlot0, and any other region takes dVbase.
				shift[i] = o32s[i].realaddr > RomLDR.G.ROMHDR.physlast ? dRam : o32s[i].realaddr < 0x02000000 && !slot0 ? dSlot0 : dVbase;
			}

			// The region i and the offset of the len bytes at an rva; i = -1 when no region holds them.
			Func<uint, uint, int> at = (r, len) =>
			{
				// at stores the region index in the shared i as well as returning the offset.
				// Callers read i right after each call, and the loops that use i as a counter have
				// finished by then.
				for (i = 0; i < o32s.Length; i++)
				{
					if (r >= o32s[i].rva && r + len <= o32s[i].rva + data[i].Length)
					{
						return (int)(r - o32s[i].rva);
					}
				}
				i = -1;
				return 0;
			};

			// Blocks of IMAGE_BASE_RELOCATION: page rva, block size, then 16-bit entries of type
			// and offset; type 3 is a 32-bit address.
			for (fix = e32.unit[10]; fix < e32.unit[10] + e32.unit[11]; fix += size)
			{
				// A block header is a page rva followed by a size, and both are read from the
				// region that holds the size word. A size below 8, or a header in no region, ends
				// the walk.
				k = at(fix + 4, 4);
				if (i < 0 || (size = BitConverter.ToUInt32(data[i], k)) < 8)
				{
					break;
				}
				uint page = BitConverter.ToUInt32(data[i], k - 4);
				for (uint entry = fix + 8; entry < fix + size; entry += 2)
				{
					// An entry that no region holds reads as 0, which is type 0, and is skipped.
					// at is called for the target before the type test, so that i names the
					// target's region.
					k = at(entry, 2);
					n = i < 0 ? 0 : BitConverter.ToUInt16(data[i], k);
					k = at(rva = page + (uint)(n & 0xFFF), 4);
					if (n >> 12 != 3 || i < 0)
					{
						continue;
					}
					value = BitConverter.ToUInt32(data[i], k);
					// value - realaddr < vsize, in unsigned arithmetic, tests realaddr <= value <
					// realaddr + vsize in one comparison. The lookup needs the old addresses,
					// which is why realaddr and vbase change only after every block is done.
					// Example: 0x02011234, inside a region at 0x02010000 of vsize 0x3000 with
					// shift 0x00100000, becomes 0x02111234. A value outside every region but
					// inside the image takes dVbase; any other value stays.
					j = Array.FindIndex(o32s, o => value - o.realaddr < o.vsize);
					value += j >= 0 ? shift[j] : value - e32.vbase < e32.vsize ? dVbase : 0;
					BitConverter.GetBytes(value).CopyTo(data[i], k);
				}
			}

			e32.vbase += dVbase;
			for (i = 0; i < o32s.Length; i++)
			{
				o32s[i].realaddr += shift[i];
				// The copy entry of region i is keyed name/S###, and its destination moves with
				// the region.
				if (copyEntries.TryGetValue(name + "/S" + i.ToString("000"), out copy))
				{
					copy.ulDest += shift[i];
				}
				if ((o32s[i].flags & 0x00002000) != 0)
				{
					// The compression buffer is twice the data length plus 16 bytes, and psize
					// takes the new compressed length.
					byte[] dest = new byte[data[i].Length * 2 + 16];
					fixed (byte* src = data[i], dst = dest)
					{
						n = Module1.CECompress((IntPtr)src, (uint)data[i].Length, (IntPtr)dst, (uint)dest.Length, 1u, 4096u);
					}
					Array.Resize(ref dest, n);
					data[i] = dest;
					o32s[i].psize = (uint)n;
				}
				File.WriteAllBytes("OUT/MODULES/" + name + "/S" + i.ToString("000"), data[i]);
			}
			// The moved module's e32 and o32 texts are rewritten, copy entries included.
			e32.WriteToText(name, o32s, null, copyEntries);
		}

		/// <summary>
		/// Converts a flat .nb0 image into a record-based .bin at bin: the image start, its length,
		/// records that cover it in order and the end record.
		/// </summary>
		private void NB0_BIN(string nb0, string bin)
		{
			// The whole image is read into memory. The headers supply physfirst, the address of
			// the image's first byte, which becomes the start address of every record.
			byte[] image = File.ReadAllBytes(nb0);
			BinaryReader fs = new BinaryReader(new MemoryStream(image));
			RomLDR.PARTHDR parthdr = Module1.ReadStruct<RomLDR.PARTHDR>(fs);
			RomLDR.ROMHDR romhdr = Module1.ReadStruct<RomLDR.ROMHDR>(fs, parthdr.dwRomHdrAddress, false);
			BinaryWriter bw = new BinaryWriter(File.Create(bin));
			int start, len, i, Chksum;

			bw.Write(Encoding.ASCII.GetBytes("B000FF\n"));
			bw.Write(romhdr.physfirst);
			bw.Write(image.Length);
			for (start = 0; start < image.Length; start += len)
			{
				// Records hold at most 0x40000 bytes. A 0x90000-byte image gives records of
				// 0x40000, 0x40000 and 0x10000 bytes at physfirst, physfirst + 0x40000 and
				// physfirst + 0x80000. A full record sums to at most 0x40000 times 0xFF, which is
				// 0x3FC0000 and fits an int.
				len = Math.Min(0x40000, image.Length - start);
				Chksum = 0;
				for (i = 0; i < len; i++)
				{
					Chksum += image[start + i];
				}
				bw.Write(romhdr.physfirst + (uint)start);
				bw.Write(len);
				bw.Write(Chksum);
				bw.Write(image, start, len);
			}
			// The end record is 0, physfirst, 0; BIN_NB0 stops at a record with address 0 and sum
			// 0.
			bw.Write(0);
			bw.Write(romhdr.physfirst);
			bw.Write(0);
			bw.Close();
		}

		/// <summary>
		/// Reads the items of OUT, with the counts of the ROM header set from what is there, and
		/// maps each at the position its text gives, sorted.
		/// </summary>
		private List<KeyValuePair<MapEntry, AllocItem>> ReadItems(out HdrItem hdr)
		{
			List<KeyValuePair<MapEntry, AllocItem>> map = new List<KeyValuePair<MapEntry, AllocItem>>();
			RomLDR.PARTHDR parthdr = new RomLDR.PARTHDR();
			RomLDR.Chain_Header chains_header = new RomLDR.Chain_Header();
			List<CopyEntryItem> copies = new List<CopyEntryItem>();
			Dictionary<string, RomLDR.COPYentry> copyEntries;
			RomLDR.COPYentry copy;
			RomLDR.o32_rom[] o32s;
			int i;

			hdr = new HdrItem();
			hdr.romhdr.ReadFromText("OUT/ROMHDR.txt");
			parthdr.ReadFromText("OUT/PARTHDR.txt");

			// Texts are taken in ordinal name order, and the modules are then sorted by load
			// offset and name, so the result does not depend on the order the file system lists
			// them.
			foreach (string path in Directory.GetFiles("OUT/MODULES/", "*.txt").OrderBy(p => p, StringComparer.Ordinal))
			{
				ModuleEntryItem m = new ModuleEntryItem();
				m.nameitem.name = Path.GetFileNameWithoutExtension(path);
				m.entry.ReadFromText(path);
				m.e32s.nameitem = m.nameitem;
				copyEntries = new Dictionary<string, RomLDR.COPYentry>();
				// Copy entries are keyed name/S### per region, and a region without one gets null.
				o32s = m.e32s.e32.ReadFromText(m.nameitem.name, copyEntries);
				for (i = 0; i < o32s.Length; i++)
				{
					m.o32s.o32r.Add(new O32RegionItem(o32s[i], m.nameitem, i, copyEntries.TryGetValue(m.nameitem.name + "/S" + i.ToString("000"), out copy) ? new CopyEntryItem(copy) : null));
				}
				hdr.tocs.Add(m);
			}
			hdr.tocs.Sort();

			foreach (string path in Directory.GetFiles("OUT/FILES/", "*.imageinfo.txt").OrderBy(p => p, StringComparer.Ordinal))
			{
				FileEntryItem f = new FileEntryItem();
				// Dropping .imageinfo.txt, 14 characters, gives the data file's name.
				f.nameitem.name = Path.GetFileName(path).Substring(0, Path.GetFileName(path).Length - 14);
				f.entry.ReadFromText(path);
				f.data.nameitem = f.nameitem;
				f.data.Size = f.entry.nCompFileSize;
				hdr.files.Add(f);
			}
			// A stable sort keeps files of equal size in name order.
			hdr.files = hdr.files.OrderBy(f => f).ToList();

			Action<uint, AllocItem> add = (start, item) =>
			{
				// Items of size 0 never enter the map, so Write and CreateMap never see them.
				if (item.Size != 0)
				{
					map.Add(new KeyValuePair<MapEntry, AllocItem>(new MapEntry((int)start, (int)item.Size), item));
				}
			};
			// The partition header is placed at physfirst with a fixed 0x1000 bytes, and the ROM
			// header block at dwRomHdrVA.
			add(hdr.romhdr.physfirst, new PartHdrItem(parthdr));
			add(parthdr.dwRomHdrVA, hdr);
			foreach (ModuleEntryItem m in hdr.tocs)
			{
				add(m.entry.NameOffset, m.nameitem);
				add(m.entry.E32Offset, m.e32s);
				add(m.entry.O32Offset, m.o32s);
				foreach (O32RegionItem r in m.o32s.o32r)
				{
					add(r.o32.dataptr, r);
					if (r.copyentry != null)
					{
						copies.Add(r.copyentry);
					}
				}
			}
			foreach (FileEntryItem f in hdr.files)
			{
				add(f.entry.NameOffset, f.nameitem);
				add(f.entry.ulLoadOffset, f.data);
			}
			// Copy entries form one table at ulCopyOffset, in module order and then region order;
			// CreateAllocMap collects them in the same order.
			for (i = 0; i < copies.Count; i++)
			{
				add(hdr.romhdr.ulCopyOffset + (uint)i * RomLDR.COPYentry.RomSize, copies[i]);
			}
			if (File.Exists("OUT/CHAIN_INFORMATION.txt"))
			{
				chains_header.ReadTextChain("OUT/CHAIN_INFORMATION.txt");
				add(chains_header.next_chain_info, new ChainInfoItem(chains_header));
			}

			// The header counts come from what OUT/ holds now, so added or deleted modules and
			// files are counted the next time the header is written.
			hdr.romhdr.ModulesCount = (uint)hdr.tocs.Count;
			hdr.romhdr.FilesCount = (uint)hdr.files.Count;
			hdr.romhdr.ulCopyEntries = (uint)copies.Count;

			// Sorted by start, then by size.
			map.Sort((a, b) => a.Key.CompareTo(b.Key));
			return map;
		}

		/// <summary>
		/// Builds the image from OUT: each item at its position in a file of physlast - physfirst
		/// bytes, zeros between.
		/// </summary>
		private void Write(string name)
		{
			// Items are written in map order, so where two of them overlap, the later one's bytes
			// win.
			HdrItem hdr;
			List<KeyValuePair<MapEntry, AllocItem>> map = ReadItems(out hdr);
			BinaryWriter bw = new BinaryWriter(File.Create(name));

			// The file starts out physlast - physfirst bytes long; an item that reaches past
			// physlast makes it longer.
			bw.BaseStream.SetLength(hdr.romhdr.physlast - hdr.romhdr.physfirst);
			foreach (KeyValuePair<MapEntry, AllocItem> pair in map)
			{
				// An address becomes a file offset by subtracting physfirst.
				bw.BaseStream.Seek(pair.Key.start - hdr.romhdr.physfirst, SeekOrigin.Begin);
				switch (pair.Value.RomType)
				{
					case RomTypes.PartHdr:
						WriteStruct(((PartHdrItem)pair.Value).parthdr, bw);
						break;
					case RomTypes.Hdr:
						// The TOC entries and then the file entries follow the ROM header.
						WriteStruct(hdr.romhdr, bw);
						foreach (ModuleEntryItem m in hdr.tocs)
						{
							WriteStruct(m.entry, bw);
						}
						foreach (FileEntryItem f in hdr.files)
						{
							WriteStruct(f.entry, bw);
						}
						break;
					case RomTypes.Name:
						// Names are written as ASCII followed by a NUL, NameItem.Size bytes in
						// all.
						bw.Write(Encoding.ASCII.GetBytes(((NameItem)pair.Value).name + "\0"));
						break;
					case RomTypes.E32Struct:
						WriteStruct(((E32StructItem)pair.Value).e32, bw);
						break;
					case RomTypes.O32Struct:
						foreach (O32RegionItem r in ((O32StructItem)pair.Value).o32r)
						{
							WriteStruct(r.o32, bw);
						}
						break;
					case RomTypes.O32Region:
						// Region data come straight from their files, exactly as stored.
						bw.Write(File.ReadAllBytes("OUT/MODULES/" + ((O32RegionItem)pair.Value).nameitem.name + "/S" + ((O32RegionItem)pair.Value).index.ToString("000")));
						break;
					case RomTypes.FileData:
						bw.Write(File.ReadAllBytes("OUT/FILES/" + ((FileDataItem)pair.Value).nameitem.name));
						break;
					case RomTypes.CopyEntry:
						WriteStruct(((CopyEntryItem)pair.Value).entry, bw);
						break;
					case RomTypes.ChainInfo:
						// The chain records are read again from the text, and only the records are
						// written here.
						foreach (RomLDR.info_ch info in new RomLDR.Chain_Header().ReadTextChain("OUT/CHAIN_INFORMATION.txt"))
						{
							WriteStruct(info, bw);
						}
						break;
				}
			}
			bw.Close();
		}

		/// <summary>
		/// Gives every item of OUT a new position, one after the other at 4-byte boundaries, and
		/// writes the positions back into the texts.
		/// </summary>
		private void CreateAllocMap()
		{
			HdrItem hdr;
			// The partition header is always in the map, because its size is never 0.
			RomLDR.PARTHDR parthdr = ((PartHdrItem)ReadItems(out hdr).Find(p => p.Value.RomType == RomTypes.PartHdr).Value).parthdr;
			RomLDR.Chain_Header chains_header = new RomLDR.Chain_Header();
			List<RomLDR.COPYentry> copies = new List<RomLDR.COPYentry>();
			uint next = hdr.romhdr.physfirst;

			// alloc rounds next up to a multiple of 4 and reserves size bytes: next 0x80001005
			// with size 8 gives start 0x80001008 and a new next of 0x80001010.
			Func<uint, uint> alloc = size =>
			{
				uint start = (next + 3) & ~3u;
				next = start + size;
				return start;
			};

			// The first 0x1000 bytes at physfirst are reserved for the partition header.
			alloc(0x1000);
			parthdr.dwRomHdrVA = alloc(hdr.Size);
			// dwRomHdrAddress is the ROM header block's file offset, the value Dump and NB0_BIN
			// read the header from.
			parthdr.dwRomHdrAddress = parthdr.dwRomHdrVA - hdr.romhdr.physfirst;
			// Modules are packed in ReadItems order: name, e32 record, o32 table, then each
			// region's data.
			foreach (ModuleEntryItem m in hdr.tocs)
			{
				m.entry.NameOffset = alloc(m.nameitem.Size);
				m.entry.E32Offset = alloc(m.e32s.Size);
				m.entry.O32Offset = alloc(m.o32s.Size);
				foreach (O32RegionItem r in m.o32s.o32r)
				{
					// A copy entry that copies the region's data follows it.
					if (r.copyentry != null && r.copyentry.entry.ulSource == r.o32.dataptr)
					{
						r.copyentry.entry.ulSource = alloc(r.Size);
						r.o32.dataptr = r.copyentry.entry.ulSource;
					}
					else
					{
						r.o32.dataptr = alloc(r.Size);
					}
					if (r.copyentry != null)
					{
						copies.Add(r.copyentry.entry);
					}
				}
			}
			// Files follow, largest compressed data first, each with its name ahead of its data.
			foreach (FileEntryItem f in hdr.files)
			{
				f.entry.NameOffset = alloc(f.nameitem.Size);
				f.entry.ulLoadOffset = alloc(f.data.Size);
			}
			// The copy table comes after all the data. Its entries are kept in the order ReadItems
			// maps them, so ulCopyOffset plus i times RomSize lands on entry i.
			hdr.romhdr.ulCopyOffset = alloc((uint)copies.Count * RomLDR.COPYentry.RomSize);
			if (File.Exists("OUT/CHAIN_INFORMATION.txt"))
			{
				RomLDR.info_ch[] chains_info = chains_header.ReadTextChain("OUT/CHAIN_INFORMATION.txt");
				chains_header.next_chain_info = alloc(chains_header.ROMSize);
				chains_header.WriteTextChain(chains_header, chains_info);
			}
			// physlast only grows, so the image never becomes shorter than its dumped size.
			hdr.romhdr.physlast = Math.Max(hdr.romhdr.physlast, next);

			// Every text is rewritten with the new positions; until this point OUT/ still holds
			// the old ones.
			parthdr.WriteToText();
			hdr.romhdr.WriteToText();
			foreach (ModuleEntryItem m in hdr.tocs)
			{
				m.entry.WriteToText(m.nameitem.name);
				m.e32s.e32.WriteToText(m.nameitem.name, m.o32s.o32r.Select(r => r.o32).ToArray(), null,
					m.o32s.o32r.Where(r => r.copyentry != null).ToDictionary(r => m.nameitem.name + "/S" + r.index.ToString("000"), r => r.copyentry.entry));
			}
			foreach (FileEntryItem f in hdr.files)
			{
				f.entry.WriteToText(f.nameitem.name, null);
			}
		}

		/// <summary>
		/// Writes OUT/MAP_PHYSICAL.txt, every item by its position with the gaps as NUL, and
		/// OUT/MAP_VIRTUAL.txt, each module region by its real address.
		/// </summary>
		private void CreateMap()
		{
			HdrItem hdr;
			List<KeyValuePair<MapEntry, AllocItem>> map = ReadItems(out hdr);
			List<KeyValuePair<MapEntry, string>> regions = new List<KeyValuePair<MapEntry, string>>();
			uint physfirst = hdr.romhdr.physfirst, end = physfirst;
			string text;

			// A zero-size sentinel at physlast with no item makes the loop print the gap after the
			// last item.
			map.Add(new KeyValuePair<MapEntry, AllocItem>(new MapEntry((int)hdr.romhdr.physlast, 0), null));
			using (TextWriter tw = File.CreateText("OUT/MAP_PHYSICAL.txt"))
			{
				foreach (KeyValuePair<MapEntry, AllocItem> pair in map)
				{
					// Gaps are printed as NUL lines. end keeps the highest end seen so far, so
					// overlapping items add no gap.
					if (pair.Key.start > end)
					{
						tw.WriteLine(new MapEntry((int)end, (int)(pair.Key.start - end)).ToString(physfirst) + new NullItem(pair.Key.start - end));
					}
					if (pair.Value != null)
					{
						text = pair.Value.ToString();
						// An item without its own ToString prints its RomType, so a partition
						// header line reads PartHdr. Positions are relative to physfirst: a 7-byte
						// name at physfirst + 0x1234 prints 00001234 - 0000123b L00000007.
						tw.WriteLine(pair.Key.ToString(physfirst) + (text == pair.Value.GetType().ToString() ? pair.Value.RomType.ToString() : text));
						end = Math.Max(end, pair.Key.start + pair.Key.size);
					}
				}
			}

			foreach (ModuleEntryItem m in hdr.tocs)
			{
				foreach (O32RegionItem r in m.o32s.o32r)
				{
					// The virtual map uses each region's absolute real address and its vsize.
					regions.Add(new KeyValuePair<MapEntry, string>(new MapEntry((int)r.o32.realaddr, (int)r.o32.vsize), r.ToString()));
				}
			}
			regions.Sort((a, b) => a.Key.CompareTo(b.Key));
			File.WriteAllLines("OUT/MAP_VIRTUAL.txt", regions.Select(p => p.Key.ToString() + p.Value));
		}

		/// <summary>
		/// When disposing, the container is freed first and the base form always after, even if
		/// that throws; from a finalizer only the base runs.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{

				try
				{
					DisposeComponents();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				base.Dispose(false);
			}
		}

		/// <summary>
		/// A start and size in the image. The ints are cast to uint, so the caller's bits are kept,
		/// and entries order by start, then by size.
		/// </summary>
		private class MapEntry :
			IComparable<MainForm.MapEntry>
		{
			public uint start;
			public uint size;

			public MapEntry(int start, int size)
			{
				this.start = (uint)start;
				this.size = (uint)size;
			}

			public virtual int CompareTo(MainForm.MapEntry other)
			{
				if (this.start == other.start)
				{
					return this.size.CompareTo(other.size);
				}
				return this.start.CompareTo(other.start);
			}

			/// <summary>
			/// Prints start, exclusive end and length in hex, relative to offset; ToString() prints
			/// the same values as absolute addresses.
			/// </summary>
			public virtual string ToString(uint offset)
			{
				return string.Format("{0:x8} - {1:x8} L{2:x8} ", this.start - offset, this.start - offset + this.size, this.size);
			}

			public override string ToString()
			{
				return string.Format("{0:x8} - {1:x8} L{2:x8} ", this.start, this.start + this.size, this.size);
			}
		}

		/// <summary>
		/// Base of every piece ReadItems places in the image. Size throws unless a subclass
		/// overrides it; ModuleEntryItem and FileEntryItem keep the throwing version, since they
		/// only group other items and are never mapped themselves.
		/// </summary>
		private class AllocItem
		{
			public virtual uint Size
			{
				get
				{
					throw new NotSupportedException();
				}
				set
				{
					throw new NotSupportedException();
				}
			}

			/// <summary>
			/// The exact runtime type is matched, so a subclass of any listed type throws
			/// InvalidOperationException.
			/// </summary>
			public MainForm.RomTypes RomType
			{
				get
				{
					if (this.GetType() == typeof(MainForm.NullItem))
					{
						return MainForm.RomTypes.Null;
					}

					if (this.GetType() == typeof(MainForm.HdrItem))
					{
						return MainForm.RomTypes.Hdr;
					}

					if (this.GetType() == typeof(MainForm.ModuleEntryItem))
					{
						return MainForm.RomTypes.ModuleEntry;
					}

					MainForm.RomTypes result;
					if (this.GetType() == typeof(MainForm.E32StructItem))
					{
						result = MainForm.RomTypes.E32Struct;
					}
					else if (this.GetType() == typeof(MainForm.O32StructItem))
					{
						result = MainForm.RomTypes.O32Struct;
					}
					else if (this.GetType() == typeof(MainForm.O32RegionItem))
					{
						result = MainForm.RomTypes.O32Region;
					}
					else if (this.GetType() == typeof(MainForm.FileEntryItem))
					{
						result = MainForm.RomTypes.FileEntry;
					}
					else if (this.GetType() == typeof(MainForm.FileDataItem))
					{
						result = MainForm.RomTypes.FileData;
					}
					else if (this.GetType() == typeof(MainForm.NameItem))
					{
						result = MainForm.RomTypes.Name;
					}
					else if (this.GetType() == typeof(MainForm.CopyEntryItem))
					{
						result = MainForm.RomTypes.CopyEntry;
					}
					else if (this.GetType() == typeof(MainForm.PartHdrItem))
					{
						result = MainForm.RomTypes.PartHdr;
					}
					else
					{
						if (this.GetType() != typeof(MainForm.ChainInfoItem))
						{
							throw new InvalidOperationException();
						}
						result = MainForm.RomTypes.ChainInfo;
					}
					return result;
				}
			}
		}

		/// <summary>
		/// A gap in the physical map, printed as NUL.
		/// </summary>
		private class NullItem :
			MainForm.AllocItem
		{
			public uint size;

			public NullItem(uint size)
			{
				this.size = size;
			}

			public override uint Size
			{
				get
				{
					return this.size;
				}
			}

			public override string ToString()
			{
				return "NUL";
			}
		}

		/// <summary>
		/// The partition header, which is always given a fixed 0x1000 bytes.
		/// </summary>
		private class PartHdrItem :
			MainForm.AllocItem
		{
			public RomLDR.PARTHDR parthdr;

			public PartHdrItem(RomLDR.PARTHDR parthdr)
			{
				this.parthdr = parthdr;
			}

			public override uint Size
			{
				get
				{
					return 0x1000;
				}
			}
		}

		/// <summary>
		/// One copy table entry of COPYentry.RomSize bytes.
		/// </summary>
		private class CopyEntryItem :
			MainForm.AllocItem
		{
			public RomLDR.COPYentry entry;

			public CopyEntryItem(RomLDR.COPYentry entry)
			{
				this.entry = entry;
			}

			public override uint Size
			{
				get
				{
					return RomLDR.COPYentry.RomSize;
				}
			}
		}

		/// <summary>
		/// A NUL-terminated name. entry is the owning module or file entry and picks the map label,
		/// and Size counts the NUL, so nk.exe takes 7 bytes.
		/// </summary>
		private class NameItem :
			MainForm.AllocItem
		{
			public MainForm.AllocItem entry;
			public string name;

			public NameItem(MainForm.AllocItem entry)
			{
				this.entry = entry;
			}

			public override uint Size
			{
				get
				{
					return (uint)(name.Length + 1);
				}
			}

			public override string ToString()
			{
				if (this.entry.GetType() == typeof(MainForm.ModuleEntryItem))
				{
					return "modname " + name;
				}
				if (this.entry.GetType() == typeof(MainForm.FileEntryItem))
				{
					return "filename " + name;
				}
				throw new InvalidOperationException();
			}
		}

		/// <summary>
		/// A module's e32 record; nameitem is shared with its module and supplies the label.
		/// </summary>
		private class E32StructItem :
			MainForm.AllocItem
		{
			public MainForm.NameItem nameitem;
			public RomLDR.e32_rom e32 = new RomLDR.e32_rom();

			public override uint Size
			{
				get
				{
					return RomLDR.e32_rom.RomSize;
				}
			}

			public override string ToString()
			{
				return this.e32.ToString(this.nameitem.name);
			}
		}

		/// <summary>
		/// A region's data in the image. index is the region number used in the S### file name, and
		/// copyentry is the copy entry that belongs to the region, or null.
		/// </summary>
		private class O32RegionItem :
			MainForm.AllocItem
		{
			public RomLDR.o32_rom o32;
			public MainForm.NameItem nameitem;
			public MainForm.CopyEntryItem copyentry;
			public int index;

			public O32RegionItem(RomLDR.o32_rom o32, MainForm.NameItem nameitem, int index, MainForm.CopyEntryItem copyentry)
			{
				this.o32 = o32;
				this.nameitem = nameitem;
				this.copyentry = copyentry;
				this.index = index;
			}

			public override uint Size
			{
				get
				{
					return this.o32.DataSize;
				}
			}

			public override string ToString()
			{
				return this.o32.ToString(this.nameitem.name, this.index);
			}
		}

		/// <summary>
		/// A module's o32 table, RomSize bytes per region. Only items of non-zero size reach the
		/// map, so CreateMap calls ToString only when o32r holds at least one region.
		/// </summary>
		private class O32StructItem :
			MainForm.AllocItem
		{
			public List<MainForm.O32RegionItem> o32r = new List<MainForm.O32RegionItem>();

			public override uint Size
			{
				get
				{
					return RomLDR.o32_rom.RomSize * (uint)this.o32r.Count;
				}
			}

			public override string ToString()
			{
				return "o32 struct " + this.o32r[0].nameitem.name;
			}
		}

		/// <summary>
		/// A module together with its TOC entry and its name, e32 and o32 items; the name item is
		/// created with this as its owner. Modules sort by ulLoadOffset, then by name.
		/// </summary>
		private class ModuleEntryItem : MainForm.AllocItem,
			IComparable<MainForm.ModuleEntryItem>
		{
			public MainForm.NameItem nameitem;
			public RomLDR.TOCentry entry = new RomLDR.TOCentry();
			public MainForm.E32StructItem e32s = new MainForm.E32StructItem();
			public MainForm.O32StructItem o32s = new MainForm.O32StructItem();

			public ModuleEntryItem()
			{
				this.nameitem = new MainForm.NameItem(this);
			}

			public virtual int CompareTo(MainForm.ModuleEntryItem other)
			{
				if (this.entry.ulLoadOffset == other.entry.ulLoadOffset)
				{
					return this.nameitem.name.CompareTo(other.nameitem.name);
				}
				return this.entry.ulLoadOffset.CompareTo(other.entry.ulLoadOffset);
			}
		}

		/// <summary>
		/// A file's data, sized by the compressed length that ReadItems copies from nCompFileSize.
		/// </summary>
		private class FileDataItem :
			MainForm.AllocItem
		{
			public int size;
			public MainForm.NameItem nameitem;

			public override uint Size
			{
				get
				{
					return (uint)this.size;
				}
				set
				{
					this.size = (int)value;
				}
			}

			public override string ToString()
			{
				return "filedata " + this.nameitem.name;
			}
		}

		/// <summary>
		/// A file together with its entry, name and data. CompareTo swaps the operands, so files
		/// sort by descending data size.
		/// </summary>
		private class FileEntryItem : MainForm.AllocItem,
			IComparable<MainForm.FileEntryItem>
		{
			public MainForm.NameItem nameitem;
			public RomLDR.FILESentry entry = new RomLDR.FILESentry();
			public MainForm.FileDataItem data = new MainForm.FileDataItem();

			public FileEntryItem()
			{
				this.nameitem = new MainForm.NameItem(this);
			}

			public virtual int CompareTo(MainForm.FileEntryItem other)
			{
				return other.data.Size.CompareTo(this.data.Size);
			}
		}

		/// <summary>
		/// The ROM header with its module and file lists. Size counts the header plus one TOC entry
		/// per module and one file entry per file, the block that Write lays out.
		/// </summary>
		private class HdrItem :
			MainForm.AllocItem
		{
			public RomLDR.ROMHDR romhdr = new RomLDR.ROMHDR();
			public List<MainForm.ModuleEntryItem> tocs = new List<MainForm.ModuleEntryItem>();
			public List<MainForm.FileEntryItem> files = new List<MainForm.FileEntryItem>();

			public override uint Size
			{
				get
				{
					return RomLDR.ROMHDR.RomSize + (uint)this.tocs.Count * RomLDR.TOCentry.RomSize + (uint)this.files.Count * RomLDR.FILESentry.RomSize;
				}
			}
		}

		/// <summary>
		/// The chain records, sized by the chain header's ROMSize.
		/// </summary>
		private class ChainInfoItem :
			MainForm.AllocItem
		{
			public RomLDR.Chain_Header chains_header;

			public ChainInfoItem(RomLDR.Chain_Header chains_header)
			{
				this.chains_header = chains_header;
			}

			public override uint Size
			{
				get
				{
					return this.chains_header.ROMSize;
				}
			}
		}

		/// <summary>
		/// Tags for the AllocItem subclasses, chosen by RomType and switched on by Write.
		/// </summary>
		private enum RomTypes
		{
			Null,
			Hdr,
			ModuleEntry,
			E32Struct,
			O32Struct,
			O32Region,
			FileEntry,
			FileData,
			Name,
			CopyEntry,
			PartHdr,
			ChainInfo
		}

		/// <summary>
		/// The directory every OUT/ path resolves against; it is set from the current directory on
		/// the first click and restored after each file dialog.
		/// </summary>
		public string AppPath;

		/// <summary>
		/// The module name chosen in button6 and moved by button8.
		/// </summary>
		public string s_name;
		public string s_FolderModPath;

		public int e32_objcnt_r;
		/// <summary>
		/// e32_vbase_r, o32_realaddr_r and o32_realaddr_ram_r hold the old addresses button6
		/// showed; button8 subtracts them from the boxes to get each shift.
		/// </summary>
		public int e32_vbase_r;
		public int physlast_r;
		public int o32_realaddr_r;
		public int o32_realaddr_ram_r;

		public int real;
		/// <summary>
		/// FileName holds the most recently handled name and is written by several handlers.
		/// </summary>
		public string FileName, S_Name;
		IContainer components;
		GroupBox groupBox3;
		OpenFileDialog openFileDialog1;
		SaveFileDialog saveFileDialog1;
		FolderBrowserDialog folderBrowserDialog1;
		Label label15;
		TabPage tabPage4;
		Label label6;
		GroupBox groupBox9;
		GroupBox groupBox10;
		Button button13, button15, button16;
		Button button14;
		TabPage tabPage3;
		GroupBox groupBox13;
		Label label19, label14, label4;
		Label label3, label24;
		Button button4, button11, button9, button10,
		button21, button22, button5;
		GroupBox groupBox4, groupBox6, groupBox7;
		TabPage tabPage2;
		GroupBox groupBox5;
		Label label16, label18;
		TextBox textBox4;
		Button button6, button8;
		GroupBox groupBox1;
		CheckBox checkBox2;
		Label label7, label12, label10,
		label11, label8;
		TextBox textBox1;
		GroupBox groupBox2;
		Label label9, label13;
		TextBox textBox2;
		Label label17;
		TabPage tabPage1;
		GroupBox groupBox12;
		Button button19, button20;
		ComboBox comboBox1;
		GroupBox groupBox11;
		public Label label2;
		GroupBox groupBox8;
		CheckBox checkBox4;
		Button button1, button2, button3,
		button7, button12, button17, button18;
		TabControl tabControl1;
		CheckBox checkBox3;
		TextBox textBox10;
	}
}
