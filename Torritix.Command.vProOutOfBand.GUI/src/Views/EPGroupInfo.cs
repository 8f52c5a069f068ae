/*
 * Holds one endpoint group's state for data binding: a name, OS type pairs with a selected value
 * and text, a checked flag, and EPBelrelia progress and result values that report each assignment
 * to bound views through OnPropertyChanged.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Torritix.Command.vProOutOfBand.GUI.Views
{
    /// <summary>
    /// Bindable state of one endpoint group. Only the EPBelrelia properties raise change notification,
    /// so later changes to the others do not refresh bound views.
    /// </summary>
    public class EPGroupInfo : INotifyPropertyChanged
    {
        /// <summary>
        /// Starting with an empty delegate means the event is never null, so OnPropertyChanged can
        /// raise it with no null check even when no view has subscribed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };
        public string EPName { get; set; }
        private string selectedType = string.Empty;
        /// <summary>
        /// The backing field starts as an empty string, so the getter returns empty rather than
        /// null until a value is assigned.
        /// </summary>
        public string OSTypes_SelectedValue { get => selectedType; set => selectedType = value; }
        public string OSTypes_Selectedtext { get; set; }
        private bool _ePBelreliaIsExecuting = false;

        private string _ePBelreliaProgressText = string.Empty;

        public bool EPBelreliaIsExecuting
        {
            get { return _ePBelreliaIsExecuting; }
            set
            {
                _ePBelreliaIsExecuting = value;
                OnPropertyChanged("EPBelreliaIsExecuting");
            }
        }

        public string EPBelreliaProgressText
        {
            get { return _ePBelreliaProgressText; }
            set
            {
                _ePBelreliaProgressText = value;
                OnPropertyChanged("EPBelreliaProgressText");
            }
        }
        /// <summary>
        /// The success, error and warning flags are separate fields and no setter clears the
        /// others, so a caller setting one result must reset the rest itself.
        /// </summary>
        private bool _ePBelreliaIsAppliedSuccess = false;
        public bool EPBelreliaIsAppliedSuccess
        {
            get { return _ePBelreliaIsAppliedSuccess; }
            set
            {
                _ePBelreliaIsAppliedSuccess = value;
                OnPropertyChanged("EPBelreliaIsAppliedSuccess");
            }
        }
        private bool _ePBelreliaIsAppliedError = false;
        public bool EPBelreliaIsAppliedError
        {
            get { return _ePBelreliaIsAppliedError; }
            set
            {
                _ePBelreliaIsAppliedError = value;
                OnPropertyChanged("EPBelreliaIsAppliedError");
            }
        }
        private bool _ePBelreliaIsAppliedWarning = false;
        public bool EPBelreliaIsAppliedWarning
        {
            get { return _ePBelreliaIsAppliedWarning; }
            set
            {
                _ePBelreliaIsAppliedWarning = value;
                OnPropertyChanged("EPBelreliaIsAppliedWarning");
            }
        }
        /// <summary>
        /// No initializer is given, so this list is null until a caller assigns it.
        /// </summary>
        public List<KeyValuePair<string, string>> OSTypes { get; set; }
        public bool ischecked { get; set; }

        /// <summary>
        /// WPF bindings match on the string passed here, so each setter's literal must equal its
        /// property name exactly or the bound view will not refresh.
        /// </summary>
        void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
