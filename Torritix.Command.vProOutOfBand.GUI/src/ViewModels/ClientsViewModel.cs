/*
 * Holds the two lists of the client-selection step: every available system read through
 * SccmSystemFacade, kept unfiltered in _allAvailable, and the systems the user picked, in
 * SelectedList. Only DoAdd, which removes the added system, and ApplySearch, which rebuilds the
 * list from _allAvailable without the selected systems and those the search rejects, change
 * AvailableList. ApplySearch runs after each load, removal and SelectClients call, and through
 * SearchCommand, so editing SearchText alone does not refilter the list. A static handler reloads
 * every live instance when MainViewModel.OnClientsChanged fires. SelectClients matches stored
 * names against _allAvailable, so a load has to come first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Torritix.Clarity.MVVM;
using Torritix.Command.vProOutOfBand.Core.Repository;
using Torritix.Command.vProOutOfBand.Data.Tasks;
using Torritix.Command.vProOutOfBand.GUI.Data;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    /// <summary>
    /// The "Select Clients" step: the available client systems (the systems the database knows from
    /// Configuration Manager or a discovery) and the systems chosen for the task.
    /// </summary>
    public class ClientsViewModel : ViewModel
    {
        private ObservableCollection<ClientSystem> _availableList = new ObservableCollection<ClientSystem>();
        private ObservableCollection<ClientSystem> _selectedList = new ObservableCollection<ClientSystem>();
        /// <summary>
        /// The full result of the last load. AvailableList only shows the part of it that passes
        /// the filter.
        /// </summary>
        private List<ClientSystem> _allAvailable = new List<ClientSystem>();
        private ClientSystem _availableListSelection;
        private ClientSystem _selectedListSelection;
        private ClientSearchParameter _searchParameter = ClientSearchParameter.HostName;
        private ClientSearchCondition _searchCondition = ClientSearchCondition.Contains;
        private string _searchText = string.Empty;
        private DelegateCommand _addCmd;
        private DelegateCommand _removeCmd;
        private DelegateCommand _searchCmd;

        // The client lists alive (held weakly: the task queue makes a wizard, with its client list,
        // for every task it shows).
        private static readonly List<WeakReference<ClientsViewModel>> Instances = new List<WeakReference<ClientsViewModel>>();

        /// <summary>
        /// A static constructor runs once, so there is only one subscription to OnClientsChanged,
        /// however many instances exist.
        /// </summary>
        static ClientsViewModel()
        {
            // The available systems follow the database: a discovery that adds or removes
            // systems tells every client list.
            MainViewModel.OnClientsChanged += (sender, e) =>
            {
                // Drops the references whose instance has been collected before reloading the
                // rest.
                Instances.RemoveAll(reference => !reference.TryGetTarget(out ClientsViewModel alive));
                // Loops over a copy so that any change to Instances during a reload cannot
                // invalidate the enumerator.
                foreach (WeakReference<ClientsViewModel> reference in Instances.ToList())
                {
                    if (reference.TryGetTarget(out ClientsViewModel clients))
                    {
                        clients.LoadAvailableList();
                    }
                }
            };
        }

        public ClientsViewModel()
        {
            // Pruning here as well keeps Instances from filling up with dead references when no
            // clients-changed event arrives.
            Instances.RemoveAll(reference => !reference.TryGetTarget(out ClientsViewModel alive));
            Instances.Add(new WeakReference<ClientsViewModel>(this));
        }

        /// <summary>
        /// The last action a system discovery applied to the available systems.
        /// </summary>
        public static SystemDiscoveryActionType? Action { get; set; }

        /// <summary>Empties the selection and reloads the available systems.</summary>
        public virtual void Initialize()
        {
            // The selection is cleared before the load, so the ApplySearch inside
            // LoadAvailableList no longer leaves out the previously selected systems.
            SelectedList.Clear();
            SearchText = string.Empty;
            LoadAvailableList();
        }

        public ObservableCollection<ClientSystem> AvailableList
        {
            get { return _availableList; }
        }

        public ObservableCollection<ClientSystem> SelectedList
        {
            get { return _selectedList; }
        }

        public ClientSystem AvailableListSelection
        {
            get { return _availableListSelection; }
            set
            {
                _availableListSelection = value;
                RaisePropertyChanged(() => AvailableListSelection);
            }
        }

        public ClientSystem SelectedListSelection
        {
            get { return _selectedListSelection; }
            set
            {
                _selectedListSelection = value;
                RaisePropertyChanged(() => SelectedListSelection);
            }
        }

        public List<ClientSearchParameter> SearchParameterOptions
        {
            get { return Enum.GetValues(typeof(ClientSearchParameter)).Cast<ClientSearchParameter>().ToList(); }
        }

        public List<ClientSearchCondition> SearchConditionOptions
        {
            get { return Enum.GetValues(typeof(ClientSearchCondition)).Cast<ClientSearchCondition>().ToList(); }
        }

        public ClientSearchParameter SearchParameter
        {
            get { return _searchParameter; }
            set
            {
                _searchParameter = value;
                RaisePropertyChanged(() => SearchParameter);
            }
        }

        public ClientSearchCondition SearchCondition
        {
            get { return _searchCondition; }
            set
            {
                _searchCondition = value;
                RaisePropertyChanged(() => SearchCondition);
            }
        }

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                // A null value is stored as empty, which Matches treats as "match everything".
                _searchText = value ?? string.Empty;
                RaisePropertyChanged(() => SearchText);
            }
        }

        /// <summary>Moves the highlighted available system to the selected systems.</summary>
        public ICommand AddCommand
        {
            // The command is created on first use and is enabled only while an available system is
            // highlighted.
            get { return _addCmd ?? (_addCmd = new DelegateCommand(DoAdd, () => AvailableListSelection != null)); }
        }

        /// <summary>Moves the highlighted selected system back to the available systems.</summary>
        public ICommand RemoveCommand
        {
            get { return _removeCmd ?? (_removeCmd = new DelegateCommand(DoRemove, () => SelectedListSelection != null)); }
        }

        /// <summary>Shows only the available systems that match the search.</summary>
        public ICommand SearchCommand
        {
            get { return _searchCmd ?? (_searchCmd = new DelegateCommand(ApplySearch)); }
        }

        private void DoAdd()
        {
            ClientSystem client = AvailableListSelection;
            // The Contains check keeps a system from being added twice.
            if (client != null && !SelectedList.Contains(client))
            {
                SelectedList.Add(client);
                // The system is removed only from the visible list. _allAvailable keeps it, so a
                // later ApplySearch can show it again once it is no longer selected.
                AvailableList.Remove(client);
            }
        }

        private void DoRemove()
        {
            ClientSystem client = SelectedListSelection;
            if (client != null)
            {
                SelectedList.Remove(client);
                // The system is not put back by hand. ApplySearch rebuilds the list, so the system
                // reappears only if it is in _allAvailable and matches the current search, and it
                // appears in load order. A NotCurrent system that is not in _allAvailable does not
                // appear at all.
                ApplySearch();
            }
        }

        /// <summary>
        /// Reads the available systems from the database.
        /// </summary>
        protected void LoadAvailableList()
        {
            try
            {
                _allAvailable = SccmSystemFacade.GetSccmSystems()
                    .Select(s => new ClientSystem(s.HostName, s.DomainName, s.Model, s.ServiceTag, s.OSName, ClientSystemStatus.Current))
                    .ToList();
            }
            catch (Exception ex)
            {
                // When the load fails, the list is emptied and the error is reported, and
                // ApplySearch still runs, which leaves AvailableList empty.
                _allAvailable = new List<ClientSystem>();
                MainViewModel.ApplicationError(ex, "GUI-CVM01", ApplicationErrorType.Error, false);
            }
            ApplySearch();
        }

        private void ApplySearch()
        {
            AvailableList.Clear();
            foreach (ClientSystem client in _allAvailable.Where(c => !SelectedList.Contains(c) && Matches(c)))
            {
                AvailableList.Add(client);
            }
        }

        private bool Matches(ClientSystem client)
        {
            // Empty search text shows every available system that is not selected.
            if (string.IsNullOrEmpty(SearchText))
            {
                return true;
            }

            string field;
            switch (SearchParameter)
            {
                case ClientSearchParameter.DomainName: field = client.Domain; break;
                case ClientSearchParameter.Model: field = client.Model; break;
                case ClientSearchParameter.ServiceTag: field = client.ServiceTag; break;
                case ClientSearchParameter.OsName: field = client.OperatingSystem; break;
                // HostName, and any value not listed above, searches the host.
                default: field = client.Host; break;
            }
            // A null field becomes empty, so it fails every non-empty search. For example, a null
            // Model never matches the text "Opti".
            field = field ?? string.Empty;

            switch (SearchCondition)
            {
                // Comparisons ignore case. For the host "WS-0123": BeginsWith "ws" and EndsWith
                // "23" are true, Matches needs the whole "ws-0123", and Contains "01" finds it at
                // index 3.
                case ClientSearchCondition.BeginsWith: return field.StartsWith(SearchText, StringComparison.OrdinalIgnoreCase);
                case ClientSearchCondition.EndsWith: return field.EndsWith(SearchText, StringComparison.OrdinalIgnoreCase);
                case ClientSearchCondition.Matches: return field.Equals(SearchText, StringComparison.OrdinalIgnoreCase);
                default: return field.IndexOf(SearchText, StringComparison.OrdinalIgnoreCase) >= 0;
            }
        }

        /// <summary>
        /// Selects the systems a stored task runs on (by name), whether or not they are still
        /// available.
        /// </summary>
        public void SelectClients(IEnumerable<Client> clients)
        {
            SelectedList.Clear();
            if (clients != null)
            {
                foreach (Client client in clients)
                {
                    // Looks the address up by Name, ignoring case. When no available system has
                    // that name, a placeholder is made with the status NotCurrent, so a task's
                    // stored clients stay selected after they leave the database.
                    ClientSystem system = _allAvailable.FirstOrDefault(c => string.Equals(c.Name, client.NetworkAddress, StringComparison.OrdinalIgnoreCase))
                        ?? new ClientSystem(client.NetworkAddress, ClientSystemStatus.NotCurrent);
                    // A repeated address that was found returns the same object from
                    // _allAvailable, and Contains skips it the second time.
                    if (!SelectedList.Contains(system))
                    {
                        SelectedList.Add(system);
                    }
                }
            }
            // Rebuilds the available list so that the systems just selected no longer show in it.
            ApplySearch();
        }
    }
}
