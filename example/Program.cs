/*
 * Opens a small Windows Forms window over work data. It optionally takes a connection string from
 * the first argument, opens the shared connection, stores the date, rebuilds tblWork with two rows
 * and raises one cost. It then builds labels and a numeric text box wired to clsCss helpers.
 * setCnn must run before any clsConnect query, and SetDate before dateSystem is read.
 */
using System;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

namespace AppManageWork.Example
{
    // One form that uses clsConnect and clsCss as a form of AppManageWork would.
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            if (args.Length > 0)
                clsConnect.cnnStr = args[0];
            clsConnect.setCnn();
            clsCss.SetDate();

            clsConnect.clsDirection("Drop Table If Exists tblWork");
            clsConnect.clsDirection("Create Table tblWork (id int, title nvarchar(50), cost int)");
            clsConnect.clsSql("1, 'Paint the office', 1250000", "tblWork", "insert", "");
            clsConnect.clsSql("2, 'Fix the roof', 300000", "tblWork", "insert", "");
            // After this update the sum is 1250000 + 4750000 = 6000000, which formatFloat on the
            // sum label shows as 6,000,000.
            clsConnect.clsSql("cost = 4750000", "tblWork", "update", "id = 2");

            var frm = new Form { Text = "AppManageWork", KeyPreview = true, Width = 320, Height = 200 };
            frm.KeyDown += (s, e) => clsCss.frmClosing(e.KeyValue, frm);
            var lblDate = new Label { Text = "Date: " + clsCss.dateSystem, Left = 10, Top = 10, Width = 280 };
            var lblWork = new Label { Text = clsConnect.clsReader("title", "tblWork", "id = 1"), Left = 10, Top = 40, Width = 280 };
            var lblSum = new LabelX { Text = clsConnect.clsInstruction("Sum(cost)", "tblWork", "1=1"), Left = 10, Top = 70, Width = 280 };
            clsCss.formatFloat(ref lblSum);
            var txtAmount = new TextBoxX { Left = 10, Top = 100, Width = 280 };
            txtAmount.KeyPress += (s, e) => clsCss.keyPressNumber(ref e);
            // enter_selText takes a TextBox by ref, and a ref argument must be a variable of
            // exactly that type, so the TextBoxX is first copied into a TextBox local.
            txtAmount.Enter += (s, e) => { TextBox txt = txtAmount; clsCss.enter_selText(ref txt); };
            txtAmount.TextChanged += (s, e) => clsCss.formatFloat(ref txtAmount);
            frm.Controls.AddRange(new Control[] { lblDate, lblWork, lblSum, txtAmount });
            Application.Run(frm);
        }
    }
}
