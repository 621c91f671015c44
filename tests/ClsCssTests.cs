/*
 * Checks the clsCss helpers that forms use: SetDate against today's Persian date as year/MM/dd,
 * and formatFloat on TextBoxX, LabelX and Label alike. It also checks keyPressNumber's digit
 * filter, enter_selText's select-all and frmClosing's Escape handling.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Xunit;

namespace AppManageWork.Tests
{
    public class ClsCssTests
    {
        [Fact]
        public void SetDateStoresTodaysPersianDate()
        {
            var pc = new PersianCalendar();
            DateTime now = DateTime.Now;
            clsCss.SetDate();
            Assert.Equal(pc.GetYear(now) + "/" + pc.GetMonth(now).ToString("00") + "/" + pc.GetDayOfMonth(now).ToString("00"), clsCss.dateSystem);
        }

        [Theory]
        [InlineData("1234567", "1,234,567")]
        [InlineData("0012", "12")]
        [InlineData("123", "123")]
        [InlineData(" ", "0")]
        [InlineData("12ab", "0")]
        public void FormatFloatGroupsThousandsOnEveryControl(string text, string shown)
        {
            var txt = new TextBoxX { Text = text };
            var lblX = new LabelX { Text = text };
            var lbl = new Label { Text = text };
            clsCss.formatFloat(ref txt);
            clsCss.formatFloat(ref lblX);
            clsCss.formatFloat(ref lbl);
            // All three control types must end with the same text, since forms pass each kind
            // through formatFloat.
            Assert.Equal(new[] { shown, shown, shown }, new[] { txt.Text, lblX.Text, lbl.Text });
        }

        [Theory]
        [InlineData('5', false)]
        [InlineData('\b', false)]
        [InlineData('a', true)]
        public void KeyPressNumberLetsOnlyDigitsAndBackspaceThrough(char key, bool blocked)
        {
            var e = new KeyPressEventArgs(key);
            clsCss.keyPressNumber(ref e);
            // Handled true means the key is swallowed. Digits and backspace leave it false, so
            // they reach the box.
            Assert.Equal(blocked, e.Handled);
        }

        [Fact]
        public void EnterSelTextSelectsTheWholeText()
        {
            var txt = new TextBox { Text = "hello" };
            clsCss.enter_selText(ref txt);
            Assert.Equal("hello", txt.SelectedText);
        }

        [Fact]
        public void FrmClosingClosesOnEscapeOnly()
        {
            var frm = new Form();
            // The form is shown first so Visible starts true. Enter must leave it open, and Escape
            // must close it, which disposes a shown modeless form.
            frm.Show();
            clsCss.frmClosing((int)Keys.Enter, frm);
            Assert.True(frm.Visible);
            clsCss.frmClosing((int)Keys.Escape, frm);
            Assert.True(frm.IsDisposed);
        }
    }
}
