/*
 * Backs a window that lists the block list as checkable rows. LoadEventBlocklistData fills the
 * list from the indications API and replaces the collection as a whole. Remove sends each checked
 * message ID to the API and drops only the rows it confirms.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Torritix.Clarity.Controls;
using Torritix.Clarity.MVVM;
using Torritix.Command.vProOutOfBand.Indications.API;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    /// <summary>
    /// The "Manage Blocklist" window: the message IDs whose events are not stored, and removing them
    /// from the block list.
    /// </summary>
    public class OobiManageBlocklistViewModel : ViewModel
    {
        private ObservableCollection<OobiBlockListObjectViewModel> _blocklist = new ObservableCollection<OobiBlockListObjectViewModel>();
        private DelegateCommand<Torritix_ListView> _removeCmd;
        private DelegateCommand<Torritix_Window> _closeCmd;

        public ObservableCollection<OobiBlockListObjectViewModel> Blocklist
        {
            get { return _blocklist; }
            private set
            {
                _blocklist = value;
                RaisePropertyChanged(() => Blocklist);
            }
        }

        /// <summary>Reads the block list from the indications database.</summary>
        public void LoadEventBlocklistData()
        {
            // Rows are collected into a new collection and assigned once. Null entries are skipped
            // and a null result gives an empty list. After an error, the rows read so far are
            // kept.
            var list = new ObservableCollection<OobiBlockListObjectViewModel>();
            try
            {
                List<BlockListObject> entries = MainViewModel.IndicationsApi.GetBlockListEntries();
                if (entries != null)
                {
                    foreach (BlockListObject entry in entries.Where(e => e != null))
                    {
                        list.Add(new OobiBlockListObjectViewModel(entry));
                    }
                }
            }
            catch (Exception ex)
            {
                MainViewModel.ApplicationError(ex, "GUI-OMBVM01", ApplicationErrorType.Error, true);
            }
            Blocklist = list;
        }

        /// <summary>Removes the checked message IDs from the block list.</summary>
        public ICommand RemoveCommand
        {
            // Enabled only while at least one row is checked.
            get { return _removeCmd ?? (_removeCmd = new DelegateCommand<Torritix_ListView>(DoRemove, listView => Blocklist.Any(item => item.IsChecked))); }
        }

        public ICommand CloseCommand
        {
            get { return _closeCmd ?? (_closeCmd = new DelegateCommand<Torritix_Window>(Dialogs.Close)); }
        }

        private void DoRemove(Torritix_ListView listView)
        {
            // The checked rows are copied first, because removing items from the collection while
            // enumerating it would throw. Each message ID is tried on its own: a false result or
            // an error leaves that row checked and listed, and the remaining rows are still
            // processed.
            foreach (OobiBlockListObjectViewModel item in Blocklist.Where(item => item.IsChecked).ToList())
            {
                try
                {
                    if (MainViewModel.IndicationsApi.RemoveFromBlockList(item.MessageId))
                    {
                        Blocklist.Remove(item);
                    }
                }
                catch (Exception ex)
                {
                    MainViewModel.ApplicationError(ex, "GUI-OMBVM02", ApplicationErrorType.Error, true);
                }
            }
        }
    }
}
