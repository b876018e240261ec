// Stand-in for the maker's Framework library: the web controls the pages use, the standard ones
// with what the code-behind reads of them.
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Framework.Web.UI.WebControls
{
    public class TextBox : System.Web.UI.WebControls.TextBox
    {
        /// <summary>
        /// The text loaded from the subject; setting it sets Text too. Never null.
        /// </summary>
        public string OriginalText
        {
            get { return (string)ViewState["OriginalText"] ?? String.Empty; }
            set
            {
                ViewState["OriginalText"] = value ?? String.Empty;
                Text = value ?? String.Empty;
            }
        }
    }

    public class DropDownList : System.Web.UI.WebControls.DropDownList
    {
        /// <summary>
        /// Shown disabled, but its value is still posted, so the selection stays.
        /// </summary>
        public bool ReadOnly
        {
            get { return (bool)(ViewState["ReadOnly"] ?? false); }
            set { ViewState["ReadOnly"] = value; }
        }

        /// <summary>
        /// The value loaded from the subject; setting it selects that item, now or when the list is
        /// bound later.
        /// </summary>
        public string OriginalSelectedValue
        {
            get { return (string)ViewState["OriginalSelectedValue"]; }
            set
            {
                ViewState["OriginalSelectedValue"] = value;
                SelectOriginal();
            }
        }

        public int OriginalSelectedIndex
        {
            get { return Items.IndexOf(Items.FindByValue(OriginalSelectedValue ?? String.Empty)); }
        }

        private void SelectOriginal()
        {
            ListItem item = Items.FindByValue(OriginalSelectedValue ?? String.Empty);
            if (item != null)
            {
                ClearSelection();
                item.Selected = true;
            }
        }

        protected override void OnDataBound(EventArgs e)
        {
            base.OnDataBound(e);
            SelectOriginal();
        }

        /// <summary>
        /// Mono marks a disabled list with a class only, so the attribute is written here for a
        /// disabled list too.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            if (ReadOnly || !IsEnabled)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
            }
            base.Render(writer);
            if (ReadOnly && IsEnabled)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");
                writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
                writer.AddAttribute(HtmlTextWriterAttribute.Value, SelectedValue);
                writer.RenderBeginTag(HtmlTextWriterTag.Input);
                writer.RenderEndTag();
            }
        }
    }

    public class GridView : System.Web.UI.WebControls.GridView
    {
        public bool ReadOnly
        {
            get { return (bool)(ViewState["ReadOnly"] ?? false); }
            set { ViewState["ReadOnly"] = value; }
        }
    }
}
