/*
 * Dictionary management view. It raises UICommand with a DicFormEnum action. The presenter pushes
 * back the dictionary list, a single entry, its items as a DataTable, status and work messages,
 * and asks for confirmation through Confirm.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using DalneTo.Base;
using DalneTo.Model;

namespace DalneTo.View
{
    public interface IDicManageView
    {
        event EventHandler<UIEventArgs<DicFormEnum>> UICommand;

        void ShowMessage(string message);

        void SetDic(List<_Dic_List> getModelList);

        void SetStatus(CommonState commonState);

        void ShowWorkMsg(string info);

        void SetSingleDic(_Dic_List item);

        void SetDicItems(DataTable dataTable);

        DialogResult Confirm(string content, string caption, MessageBoxButtons buttons);
    }
}
