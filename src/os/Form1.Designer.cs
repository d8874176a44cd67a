namespace OS
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox UNP_textBox1;
        private System.Windows.Forms.TextBox UNP_dop_textBox1;
        private System.Windows.Forms.TextBox CodePodr_textBox1;
        private System.Windows.Forms.Button Parse_file_button2;
        private System.Windows.Forms.TextBox Parse_file_textBox1;
        private System.Windows.Forms.Button Parse_file_button1;
        private System.Windows.Forms.RichTextBox Parse_file_richTextBox1;
        private System.Windows.Forms.Button Test_data_button1;
        private System.Windows.Forms.RichTextBox Test_data_richTextBox1;
        private System.Windows.Forms.TextBox Server_textBox1;
        private System.Windows.Forms.TextBox Port_textBox1;
        private System.Windows.Forms.TextBox User_textBox1;
        private System.Windows.Forms.TextBox Password_textBox1;
        private System.Windows.Forms.TextBox Database_textBox1;
        private System.Windows.Forms.Button Load_data_button1;
        private System.Windows.Forms.TextBox Data_textBox1;
        private System.Windows.Forms.CheckBox Repair_Ninv_checkBox1;
        private System.Windows.Forms.CheckBox Repair_Norma_checkBox1;
        private System.Windows.Forms.CheckBox Show_SV_SA_checkBox1;
        private System.Windows.Forms.RichTextBox Load_data_richTextBox1;
        private System.Windows.Forms.Button Refresh_log_button1;
        private System.Windows.Forms.Button Clear_load_data_button1;
        private System.Windows.Forms.CheckBox Repair_PriznNach_checkBox1;
        private System.Windows.Forms.CheckBox Repair_NormSrok_checkBox1;
        private System.Windows.Forms.CheckBox Show_RE_checkBox1;
        private System.Windows.Forms.Button conn_button1;
        private System.Windows.Forms.CheckBox Rr_Ninv_isDouble_checkBox1;
        private System.Windows.Forms.Button Update_Datavv_button1;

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
            UNP_textBox1 = new System.Windows.Forms.TextBox();
            UNP_dop_textBox1 = new System.Windows.Forms.TextBox();
            CodePodr_textBox1 = new System.Windows.Forms.TextBox();
            Parse_file_button2 = new System.Windows.Forms.Button();
            Parse_file_textBox1 = new System.Windows.Forms.TextBox();
            Parse_file_button1 = new System.Windows.Forms.Button();
            Parse_file_richTextBox1 = new System.Windows.Forms.RichTextBox();
            Test_data_button1 = new System.Windows.Forms.Button();
            Test_data_richTextBox1 = new System.Windows.Forms.RichTextBox();
            Server_textBox1 = new System.Windows.Forms.TextBox();
            Port_textBox1 = new System.Windows.Forms.TextBox();
            User_textBox1 = new System.Windows.Forms.TextBox();
            Password_textBox1 = new System.Windows.Forms.TextBox();
            Database_textBox1 = new System.Windows.Forms.TextBox();
            Load_data_button1 = new System.Windows.Forms.Button();
            Data_textBox1 = new System.Windows.Forms.TextBox();
            Repair_Ninv_checkBox1 = new System.Windows.Forms.CheckBox();
            Repair_Norma_checkBox1 = new System.Windows.Forms.CheckBox();
            Show_SV_SA_checkBox1 = new System.Windows.Forms.CheckBox();
            Load_data_richTextBox1 = new System.Windows.Forms.RichTextBox();
            Refresh_log_button1 = new System.Windows.Forms.Button();
            Clear_load_data_button1 = new System.Windows.Forms.Button();
            Repair_PriznNach_checkBox1 = new System.Windows.Forms.CheckBox();
            Repair_NormSrok_checkBox1 = new System.Windows.Forms.CheckBox();
            Show_RE_checkBox1 = new System.Windows.Forms.CheckBox();
            conn_button1 = new System.Windows.Forms.Button();
            Rr_Ninv_isDouble_checkBox1 = new System.Windows.Forms.CheckBox();
            Update_Datavv_button1 = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // UNP_textBox1
            // 
            UNP_textBox1.Location = new System.Drawing.Point(507, 13);
            UNP_textBox1.Name = "UNP_textBox1";
            UNP_textBox1.Size = new System.Drawing.Size(100, 20);
            UNP_textBox1.TabIndex = 0;
            UNP_textBox1.Text = "100000001";
            // 
            // UNP_dop_textBox1
            // 
            UNP_dop_textBox1.Location = new System.Drawing.Point(507, 41);
            UNP_dop_textBox1.Name = "UNP_dop_textBox1";
            UNP_dop_textBox1.Size = new System.Drawing.Size(100, 20);
            UNP_dop_textBox1.TabIndex = 1;
            UNP_dop_textBox1.Text = "Филиал";
            // 
            // CodePodr_textBox1
            // 
            CodePodr_textBox1.Location = new System.Drawing.Point(507, 69);
            CodePodr_textBox1.Name = "CodePodr_textBox1";
            CodePodr_textBox1.Size = new System.Drawing.Size(100, 20);
            CodePodr_textBox1.TabIndex = 2;
            CodePodr_textBox1.Text = "813";
            // 
            // Parse_file_button2
            // 
            Parse_file_button2.Location = new System.Drawing.Point(12, 416);
            Parse_file_button2.Name = "Parse_file_button2";
            Parse_file_button2.Size = new System.Drawing.Size(75, 25);
            Parse_file_button2.TabIndex = 3;
            Parse_file_button2.Text = "Parse_file_button2";
            Parse_file_button2.UseVisualStyleBackColor = true;
            Parse_file_button2.Click += Parse_file_button2_Click;
            // 
            // Parse_file_textBox1
            // 
            Parse_file_textBox1.Location = new System.Drawing.Point(12, 356);
            Parse_file_textBox1.Name = "Parse_file_textBox1";
            Parse_file_textBox1.ReadOnly = true;
            Parse_file_textBox1.Size = new System.Drawing.Size(100, 20);
            Parse_file_textBox1.TabIndex = 4;
            // 
            // Parse_file_button1
            // 
            Parse_file_button1.Location = new System.Drawing.Point(12, 384);
            Parse_file_button1.Name = "Parse_file_button1";
            Parse_file_button1.Size = new System.Drawing.Size(75, 25);
            Parse_file_button1.TabIndex = 5;
            Parse_file_button1.Text = "Parse_file_button1";
            Parse_file_button1.UseVisualStyleBackColor = true;
            Parse_file_button1.Click += Parse_file_button1_Click;
            // 
            // Parse_file_richTextBox1
            // 
            Parse_file_richTextBox1.Location = new System.Drawing.Point(118, 13);
            Parse_file_richTextBox1.Name = "Parse_file_richTextBox1";
            Parse_file_richTextBox1.Size = new System.Drawing.Size(383, 436);
            Parse_file_richTextBox1.TabIndex = 6;
            Parse_file_richTextBox1.Text = "";
            // 
            // Test_data_button1
            // 
            Test_data_button1.Location = new System.Drawing.Point(507, 447);
            Test_data_button1.Name = "Test_data_button1";
            Test_data_button1.Size = new System.Drawing.Size(75, 25);
            Test_data_button1.TabIndex = 7;
            Test_data_button1.Text = "Test_data_button1";
            Test_data_button1.UseVisualStyleBackColor = true;
            Test_data_button1.Click += Test_data_button1_Click;
            // 
            // Test_data_richTextBox1
            // 
            Test_data_richTextBox1.Location = new System.Drawing.Point(613, 13);
            Test_data_richTextBox1.Name = "Test_data_richTextBox1";
            Test_data_richTextBox1.Size = new System.Drawing.Size(312, 458);
            Test_data_richTextBox1.TabIndex = 8;
            Test_data_richTextBox1.Text = "";
            // 
            // Server_textBox1
            // 
            Server_textBox1.Location = new System.Drawing.Point(12, 13);
            Server_textBox1.Name = "Server_textBox1";
            Server_textBox1.Size = new System.Drawing.Size(100, 20);
            Server_textBox1.TabIndex = 9;
            Server_textBox1.Text = "localhost";
            // 
            // Port_textBox1
            // 
            Port_textBox1.Location = new System.Drawing.Point(12, 41);
            Port_textBox1.Name = "Port_textBox1";
            Port_textBox1.Size = new System.Drawing.Size(100, 20);
            Port_textBox1.TabIndex = 10;
            Port_textBox1.Text = "51510";
            // 
            // User_textBox1
            // 
            User_textBox1.Location = new System.Drawing.Point(12, 69);
            User_textBox1.Name = "User_textBox1";
            User_textBox1.Size = new System.Drawing.Size(100, 20);
            User_textBox1.TabIndex = 11;
            User_textBox1.Text = "OS";
            // 
            // Password_textBox1
            // 
            Password_textBox1.Location = new System.Drawing.Point(12, 97);
            Password_textBox1.Name = "Password_textBox1";
            Password_textBox1.Size = new System.Drawing.Size(100, 20);
            Password_textBox1.TabIndex = 12;
            Password_textBox1.Text = "<password>";
            // 
            // Database_textBox1
            // 
            Database_textBox1.Location = new System.Drawing.Point(12, 125);
            Database_textBox1.Name = "Database_textBox1";
            Database_textBox1.Size = new System.Drawing.Size(100, 20);
            Database_textBox1.TabIndex = 13;
            Database_textBox1.Text = "OS";
            // 
            // Load_data_button1
            // 
            Load_data_button1.Location = new System.Drawing.Point(931, 447);
            Load_data_button1.Name = "Load_data_button1";
            Load_data_button1.Size = new System.Drawing.Size(75, 25);
            Load_data_button1.TabIndex = 14;
            Load_data_button1.Text = "Load_data_button1";
            Load_data_button1.UseVisualStyleBackColor = true;
            Load_data_button1.Click += Load_data_button1_Click;
            // 
            // Data_textBox1
            // 
            Data_textBox1.Location = new System.Drawing.Point(931, 16);
            Data_textBox1.Name = "Data_textBox1";
            Data_textBox1.Size = new System.Drawing.Size(100, 20);
            Data_textBox1.TabIndex = 15;
            Data_textBox1.Text = "01.01.2020";
            // 
            // Repair_Ninv_checkBox1
            // 
            Repair_Ninv_checkBox1.AutoSize = true;
            Repair_Ninv_checkBox1.Location = new System.Drawing.Point(507, 99);
            Repair_Ninv_checkBox1.Name = "Repair_Ninv_checkBox1";
            Repair_Ninv_checkBox1.Size = new System.Drawing.Size(84, 18);
            Repair_Ninv_checkBox1.TabIndex = 16;
            Repair_Ninv_checkBox1.Text = "Repair_Ninv";
            Repair_Ninv_checkBox1.UseVisualStyleBackColor = true;
            // 
            // Repair_Norma_checkBox1
            // 
            Repair_Norma_checkBox1.AutoSize = true;
            Repair_Norma_checkBox1.Location = new System.Drawing.Point(507, 147);
            Repair_Norma_checkBox1.Name = "Repair_Norma_checkBox1";
            Repair_Norma_checkBox1.Size = new System.Drawing.Size(94, 18);
            Repair_Norma_checkBox1.TabIndex = 17;
            Repair_Norma_checkBox1.Text = "Repair_Norma";
            Repair_Norma_checkBox1.UseVisualStyleBackColor = true;
            // 
            // Show_SV_SA_checkBox1
            // 
            Show_SV_SA_checkBox1.AutoSize = true;
            Show_SV_SA_checkBox1.Location = new System.Drawing.Point(931, 44);
            Show_SV_SA_checkBox1.Name = "Show_SV_SA_checkBox1";
            Show_SV_SA_checkBox1.Size = new System.Drawing.Size(96, 18);
            Show_SV_SA_checkBox1.TabIndex = 18;
            Show_SV_SA_checkBox1.Text = "Show_SV, SA";
            Show_SV_SA_checkBox1.UseVisualStyleBackColor = true;
            // 
            // Load_data_richTextBox1
            // 
            Load_data_richTextBox1.Location = new System.Drawing.Point(931, 69);
            Load_data_richTextBox1.Name = "Load_data_richTextBox1";
            Load_data_richTextBox1.Size = new System.Drawing.Size(170, 330);
            Load_data_richTextBox1.TabIndex = 19;
            Load_data_richTextBox1.Text = "";
            // 
            // Refresh_log_button1
            // 
            Refresh_log_button1.Location = new System.Drawing.Point(12, 447);
            Refresh_log_button1.Name = "Refresh_log_button1";
            Refresh_log_button1.Size = new System.Drawing.Size(75, 25);
            Refresh_log_button1.TabIndex = 22;
            Refresh_log_button1.Text = "Refresh_log_button1";
            Refresh_log_button1.UseVisualStyleBackColor = true;
            Refresh_log_button1.Click += Refresh_log_button1_Click;
            // 
            // Clear_load_data_button1
            // 
            Clear_load_data_button1.Location = new System.Drawing.Point(931, 406);
            Clear_load_data_button1.Name = "Clear_load_data_button1";
            Clear_load_data_button1.Size = new System.Drawing.Size(75, 25);
            Clear_load_data_button1.TabIndex = 23;
            Clear_load_data_button1.Text = "Clear_load_data";
            Clear_load_data_button1.UseVisualStyleBackColor = true;
            Clear_load_data_button1.Click += Clear_load_data_button1_Click;
            // 
            // Repair_PriznNach_checkBox1
            // 
            Repair_PriznNach_checkBox1.AutoSize = true;
            Repair_PriznNach_checkBox1.Location = new System.Drawing.Point(507, 171);
            Repair_PriznNach_checkBox1.Name = "Repair_PriznNach_checkBox1";
            Repair_PriznNach_checkBox1.Size = new System.Drawing.Size(92, 18);
            Repair_PriznNach_checkBox1.TabIndex = 24;
            Repair_PriznNach_checkBox1.Text = "Rr_PriznNach";
            Repair_PriznNach_checkBox1.UseVisualStyleBackColor = true;
            // 
            // Repair_NormSrok_checkBox1
            // 
            Repair_NormSrok_checkBox1.AutoSize = true;
            Repair_NormSrok_checkBox1.Location = new System.Drawing.Point(507, 195);
            Repair_NormSrok_checkBox1.Name = "Repair_NormSrok_checkBox1";
            Repair_NormSrok_checkBox1.Size = new System.Drawing.Size(90, 18);
            Repair_NormSrok_checkBox1.TabIndex = 25;
            Repair_NormSrok_checkBox1.Text = "Rr_NormSrok";
            Repair_NormSrok_checkBox1.UseVisualStyleBackColor = true;
            // 
            // Show_RE_checkBox1
            // 
            Show_RE_checkBox1.AutoSize = true;
            Show_RE_checkBox1.Location = new System.Drawing.Point(118, 455);
            Show_RE_checkBox1.Name = "Show_RE_checkBox1";
            Show_RE_checkBox1.Size = new System.Drawing.Size(74, 18);
            Show_RE_checkBox1.TabIndex = 26;
            Show_RE_checkBox1.Text = "Show_RE";
            Show_RE_checkBox1.UseVisualStyleBackColor = true;
            // 
            // conn_button1
            // 
            conn_button1.Location = new System.Drawing.Point(12, 151);
            conn_button1.Name = "conn_button1";
            conn_button1.Size = new System.Drawing.Size(75, 23);
            conn_button1.TabIndex = 27;
            conn_button1.Text = "conn";
            conn_button1.UseVisualStyleBackColor = true;
            conn_button1.Click += Conn_button1_Click;
            // 
            // Rr_Ninv_isDouble_checkBox1
            // 
            Rr_Ninv_isDouble_checkBox1.AutoSize = true;
            Rr_Ninv_isDouble_checkBox1.Location = new System.Drawing.Point(507, 123);
            Rr_Ninv_isDouble_checkBox1.Name = "Rr_Ninv_isDouble_checkBox1";
            Rr_Ninv_isDouble_checkBox1.Size = new System.Drawing.Size(96, 18);
            Rr_Ninv_isDouble_checkBox1.TabIndex = 28;
            Rr_Ninv_isDouble_checkBox1.Text = "Ninv_!isDouble";
            Rr_Ninv_isDouble_checkBox1.UseVisualStyleBackColor = true;
            // 
            // Update_Datavv_button1
            // 
            Update_Datavv_button1.Location = new System.Drawing.Point(507, 367);
            Update_Datavv_button1.Name = "Update_Datavv_button1";
            Update_Datavv_button1.Size = new System.Drawing.Size(100, 23);
            Update_Datavv_button1.TabIndex = 29;
            Update_Datavv_button1.Text = "Update_Datavv_button1";
            Update_Datavv_button1.UseVisualStyleBackColor = true;
            Update_Datavv_button1.Click += Update_Datavv_button1_Click;
            // 
            // Form1
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1111, 485);
            Controls.Add(Update_Datavv_button1);
            Controls.Add(Rr_Ninv_isDouble_checkBox1);
            Controls.Add(conn_button1);
            Controls.Add(Show_RE_checkBox1);
            Controls.Add(Repair_NormSrok_checkBox1);
            Controls.Add(Repair_PriznNach_checkBox1);
            Controls.Add(Clear_load_data_button1);
            Controls.Add(Refresh_log_button1);
            Controls.Add(Load_data_richTextBox1);
            Controls.Add(Show_SV_SA_checkBox1);
            Controls.Add(Repair_Norma_checkBox1);
            Controls.Add(Repair_Ninv_checkBox1);
            Controls.Add(Data_textBox1);
            Controls.Add(Load_data_button1);
            Controls.Add(Database_textBox1);
            Controls.Add(Password_textBox1);
            Controls.Add(User_textBox1);
            Controls.Add(Port_textBox1);
            Controls.Add(Server_textBox1);
            Controls.Add(Test_data_richTextBox1);
            Controls.Add(Test_data_button1);
            Controls.Add(Parse_file_richTextBox1);
            Controls.Add(Parse_file_button1);
            Controls.Add(Parse_file_textBox1);
            Controls.Add(Parse_file_button2);
            Controls.Add(CodePodr_textBox1);
            Controls.Add(UNP_dop_textBox1);
            Controls.Add(UNP_textBox1);
            Name = "Form1";
            Text = "OS";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
