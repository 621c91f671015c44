/*
 * Static helpers shared by WinForms screens: a global user key and Persian-calendar date string,
 * text selection, digit-only key filtering, thousands grouping of numeric text, and closing a form
 * on Escape. All formatFloat overloads follow one flow: blank text becomes "0", commas are
 * stripped, the value is normalized through Int64, grouped with separators when longer than three
 * characters, and any failure yields "0". dateSystem stays null until SetDate runs.
 */
using System;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

namespace AppManageWork
{
    class clsCss
    {
        #region Variable

        /// <summary>
        /// Starts null, and nothing in this class assigns it.
        /// </summary>
        public static string keyIdUser=null;
        public static string dateSystem;
        #endregion

        #region Method

        /// <summary>
        /// Builds a year/MM/dd string from the Persian calendar, zero-padding month and day, so
        /// month 3 and day 7 become "03" and "07".
        /// </summary>
        public static void SetDate()
        {
            System.Globalization.PersianCalendar pc = new System.Globalization.PersianCalendar();
            string stMonth=pc.GetMonth(DateTime.Now).ToString();
            string stDay=pc.GetDayOfMonth(DateTime.Now).ToString();
            if(Convert.ToInt16(stMonth)<=9)
                stMonth="0"+stMonth;
            if(Convert.ToInt16(stDay)<=9)
                stDay="0"+stDay;

            dateSystem = pc.GetYear(DateTime.Now) + "/" + stMonth + "/" + stDay;

        }

        /// <summary>
        /// Selects the whole text, so the next keystroke replaces it.
        /// </summary>
        public static void enter_selText(ref TextBox txt)
        {
            txt.SelectionStart = 0;
            txt.SelectionLength = txt.Text.Length;
        }

        /// <summary>
        /// Reads the box text, reformats it and writes it back into the same box.
        /// </summary>
        public static void formatFloat(ref TextBoxX txtUser)
        {
            string format = txtUser.Text;
            try
            {
                if (string.IsNullOrEmpty(format.Trim()))
                    format = "0";

                string tempCostMin;
                tempCostMin = format.Replace(",", string.Empty);
                // The Int64 round trip drops leading zeros, so "0012" becomes "12"; if parsing
                // fails, for a decimal point or an out-of-range value, the inner catch keeps the
                // comma-free text.
                try
                {
                    tempCostMin = System.Convert.ToString(System.Convert.ToInt64(tempCostMin));
                }
                catch { }

                // Only text longer than three characters is grouped, so "1234567" becomes
                // "1,234,567" with the current culture's separator; non-numeric text makes
                // ToDecimal throw, and the outer catch sets "0".
                if (tempCostMin.Length > 3)
                {
                    SendKeys.Send("{end}");
                    decimal tempPrice = System.Convert.ToDecimal(tempCostMin);
                    tempCostMin = string.Format("{0:0,0}", tempPrice);
                }
                // Queues an End keystroke to the focused control so the caret can land after the
                // rewritten text.
                SendKeys.Send("{end}");
                txtUser.Text = tempCostMin;
            }
            catch
            {
                txtUser.Text = "0";
            }
        }

        /// <summary>
        /// Same flow as the TextBoxX overload, but writes the result to the DotNetBar label.
        /// </summary>
        public static void formatFloat(ref LabelX lblUser)
        {
            string format = lblUser.Text;
            try
            {
                if (string.IsNullOrEmpty(format.Trim()))
                    format = "0";

                string tempCostMin;
                tempCostMin = format.Replace(",", string.Empty);
                try
                {
                    tempCostMin = System.Convert.ToString(System.Convert.ToInt64(tempCostMin));
                }
                catch { }

                if (tempCostMin.Length > 3)
                {
                    SendKeys.Send("{end}");
                    decimal tempPrice = System.Convert.ToDecimal(tempCostMin);
                    tempCostMin = string.Format("{0:0,0}", tempPrice);
                }
                SendKeys.Send("{end}");
                lblUser.Text = tempCostMin;
            }
            catch
            {
                lblUser.Text = "0";
            }
        }

        /// <summary>
        /// Same flow again, for a standard WinForms Label.
        /// </summary>
        public static void formatFloat(ref Label lblUser)
        {
            string format = lblUser.Text;
            try
            {
                if (string.IsNullOrEmpty(format.Trim()))
                    format = "0";

                string tempCostMin;
                tempCostMin = format.Replace(",", string.Empty);
                try
                {
                    tempCostMin = System.Convert.ToString(System.Convert.ToInt64(tempCostMin));
                }
                catch { }

                if (tempCostMin.Length > 3)
                {
                    SendKeys.Send("{end}");
                    decimal tempPrice = System.Convert.ToDecimal(tempCostMin);
                    tempCostMin = string.Format("{0:0,0}", tempPrice);
                }
                SendKeys.Send("{end}");
                lblUser.Text = tempCostMin;
            }
            catch
            {
                lblUser.Text = "0";
            }
        }

        /// <summary>
        /// Marks every key except digits and Backspace as handled, so the control drops it;
        /// Char.IsNumber also accepts other Unicode numeric characters.
        /// </summary>
        public static void keyPressNumber(ref KeyPressEventArgs e)
        {
            if (!Char.IsNumber(e.KeyChar) && 
                e.KeyChar != System.Convert.ToChar(Keys.Back))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Private variant that returns the formatted string instead of writing to a control, but
        /// it still sends End keystrokes.
        /// </summary>
        static string formatFloat(string str)
        {
            string tempCostMin;
            try
            {
                if (string.IsNullOrEmpty(str.Trim()))
                    str = "0";

                tempCostMin = str.Replace(",", string.Empty);
                try
                {
                   tempCostMin =System.Convert.ToString(System.Convert.ToInt64(tempCostMin));
                }
                catch { }

                if (tempCostMin.Length > 3)
                {
                    SendKeys.Send("{end}");              
                    decimal tempPrice = System.Convert.ToDecimal(tempCostMin);
                    tempCostMin = string.Format("{0:0,0}", tempPrice);
                }
                SendKeys.Send("{end}");
                return tempCostMin;
            }
            catch
            {
                return "0";
            }
        }

        /// <summary>
        /// Closes the form only when the passed key code equals Keys.Escape; any other code does
        /// nothing.
        /// </summary>
        public static void frmClosing(int senderCode, Form frm)
        {
            if (senderCode == (int)Keys.Escape)
                frm.Close();
        }

        #endregion
    }
}
