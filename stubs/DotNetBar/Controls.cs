// Stand-in for the commercial DevComponents DotNetBar controls, which no registry serves:
// only the two controls that AppManageWork uses, as the plain Windows Forms controls they extend.
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Controls
{
    public class TextBoxX : TextBox { }
}

namespace DevComponents.DotNetBar
{
    public class LabelX : Label { }
}
