/*
 * Declares how a subject detail view and its type-specific panels work together: the view exposes
 * the Subject being edited, and InitPanel hands that view to a panel before the panel loads,
 * validates or updates data.
 */
using System.Web.UI;
using Framework;
using SubjectDirectory.Model;
using MessageList = Framework.MessageList;

namespace SubjectDirectory.WebUserControl
{
    public interface ISubjectDetail
    {
        Subject ActualSubject
        {
            get;
        }
    }

    public interface ISubjectDetailControl
    {
        bool Enabled
        {
            get;
            set;
        }
        bool ReadOnly
        {
            get;
            set;
        }

        void InitPanel(ISubjectDetail subject);
        void LoadData();
        void Validate();
        bool TryUpdateSubject(bool ignoreWarning, out MessageList messages);
    }
}
