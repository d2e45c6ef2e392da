/*
 * Lists the group windows that are open now: every visible, titled top-level window that is not
 * one of this program's forms, by title, into GroupData.GroupList. A chosen group
 * (GroupData.Now) whose window is no longer open is cleared, so the group list is shown again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DalneTo.Data;
using DalneTo.EnvironmentModel;

namespace DalneTo.Model
{
    /// <summary>
    /// 群组操作
    /// </summary>
    public class GroupOprationModel
    {
        private static GroupOprationModel _instance;

        public static GroupOprationModel Instance
        {
            get { return _instance ?? (_instance = new GroupOprationModel()); }
        }

        /// <summary>
        /// 刷新群组列表
        /// </summary>
        public void RefreshGroup()
        {
            GroupData groupData = GlobalModel.Instance.GroupData;
            List<ListGroup> list = new List<ListGroup>();
            List<IntPtr> ownWindows = Application.OpenForms.Cast<Form>().Select(o => o.Handle).ToList();
            APIOpration.EnumWindows((hWnd, lParam) =>
                                    {
                                        if (ownWindows.Contains(hWnd) || !APIOpration.IsWindowVisible(hWnd)) return true;
                                        StringBuilder title = new StringBuilder(256);
                                        if (APIOpration.GetWindowText(hWnd, title, title.Capacity) > 0)
                                            list.Add(new ListGroup() { Name = title.ToString() });
                                        return true;
                                    }, IntPtr.Zero);
            groupData.GroupList = list;
            if (!list.Exists(o => o.Name == groupData.Now))
                groupData.Now = null;
        }
    }
}
