/*
 * Lets the user choose a dispense provider and save its site settings. The view model holds the
 * providers given to its constructor, exposes a cached summary of each for binding, and tracks the
 * chosen provider by ID. Saving serialises that provider's site settings and sends them through
 * IDispenseSettingsService. Only on success does it push the same string into the provider and
 * close the window passed as the command parameter; a failure is shown through ValidationMessage
 * instead.
 */
using CommunityToolkit.Mvvm.Input;
using MELSAVEL.Common.Integration.Dispense;
using MELSAVEL.Common.Models.Dispense;
using MELSAVEL.Common.Services.Settings;
using MELSAVEL.Common.ViewModels.Base;
using MELSAVEL.IOC.Autofac;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace MELSAVEL.Suite.ViewModels.Settings
{
    /// <summary>
    /// A snapshot for binding that holds the ID, a display name and the provider's own
    /// site-settings object.
    /// </summary>
    [Serializable]
    public class DispenseProviderSummaryViewMdoel
    {
        public DispenseProviderIDs DispenseProviderID { get; private set; }
        public string Name { get; private set; }
        public IDispenseSiteSettings SiteSettings { get; private set; }

        public DispenseProviderSummaryViewMdoel(DispenseProviderIDs dispenseProviderID, string name, IDispenseSiteSettings siteSettings) 
        {
            DispenseProviderID = dispenseProviderID;
            Name = name;
            SiteSettings = siteSettings;
        }
    }

    [Serializable]
    public class DispenseSettingsViewModel : ViewModelBase
    {
        /// <summary>
        /// The command parameter is the window to close after a successful save; it may be null.
        /// </summary>
        public ICommand SaveCommand { get => new RelayCommand<Window>(saveSettings); }


        private DispenseProviderIDs _dispenseProviderID = DispenseProviderIDs.None;
        public DispenseProviderIDs DispenseProviderID
        {
            get => _dispenseProviderID;
            set
            {
                if (_dispenseProviderID == value) return;

                _dispenseProviderID = value;
                RaisePropertyChanged(nameof(DispenseProviderID));
                // DispenseProvider is looked up from this ID, so it is raised alongside it.
                RaisePropertyChanged(nameof(DispenseProvider));
            }
        }

        private readonly List<IDispenseProvider> _dispenseProviders = new List<IDispenseProvider>();
        private List<DispenseProviderSummaryViewMdoel>? _dispenseProviderViewModels = null;

        /// <summary>
        /// Null when no summary carries the current ID, for example while the ID is None and no
        /// provider uses None.
        /// </summary>
        public DispenseProviderSummaryViewMdoel? DispenseProvider => DispenseProviders.FirstOrDefault(x => x.DispenseProviderID == DispenseProviderID);
        public IReadOnlyCollection<DispenseProviderSummaryViewMdoel> DispenseProviders
        {
            get
            {
                // Built once on first read and then cached, so it reflects only the providers
                // passed to the constructor; Name is the enum value's name.
                if (_dispenseProviderViewModels == null)
                {
                    _dispenseProviderViewModels = _dispenseProviders.Select(x => new DispenseProviderSummaryViewMdoel(x.DispenseProviderID, x.DispenseProviderID.ToString(), x.SiteSettings)).ToList();
                }

                return _dispenseProviderViewModels;
            }
        }

        private string _validationMessage = null!;
        public string ValidationMessage
        {
            get => _validationMessage;
            set
            {
                if (_validationMessage == value) return;

                _validationMessage = value;
                RaisePropertyChanged(nameof(ValidationMessage));
                RaisePropertyChanged(nameof(HasValidationMessage));
            }
        }
        public bool HasValidationMessage => !string.IsNullOrEmpty(_validationMessage);

        /// <summary>
        /// Resolved from the Autofac locator on first read unless a value was set;
        /// DispenseSettingsSerializer works the same way.
        /// </summary>
        private IDispenseSettingsService _dispenseSettingsService = null!;
        public IDispenseSettingsService DispenseSettingsService
        {
            get
            {
                if (_dispenseSettingsService == null)
                {
                    _dispenseSettingsService = AutofacServiceLocator.Instance.Resolve<IDispenseSettingsService>()!;
                }

                return _dispenseSettingsService;
            }
            set => _dispenseSettingsService = value;
        }

        private IDispenseSettingsSerializer _dispenseSettingsSerializer = null!;
        public IDispenseSettingsSerializer DispenseSettingsSerializer
        {
            get
            {
                if (_dispenseSettingsSerializer == null)
                {
                    _dispenseSettingsSerializer = AutofacServiceLocator.Instance.Resolve<IDispenseSettingsSerializer>()!;
                }

                return _dispenseSettingsSerializer;
            }
            set => _dispenseSettingsSerializer = value;
        }

        /// <summary>
        /// Leaves the provider list empty, so DispenseProviders is empty and saving does nothing.
        /// </summary>
        [Obsolete("Default constructor provided solely for view binding. Should not be used.")]
        public DispenseSettingsViewModel()
        { }

        public DispenseSettingsViewModel(DispenseProviderIDs dispenseProviderID, params IDispenseProvider[] dispenseProviders)
        {
            _dispenseProviders.AddRange(dispenseProviders);
            // Sets the field directly, so no change notification is raised during construction.
            _dispenseProviderID = dispenseProviderID;
        }

        private void saveSettings(Window? caller)
        {
            // Saving stops silently unless a provider is chosen and its site settings report
            // IsComplete.
            if (DispenseProvider == null || !DispenseProvider.SiteSettings.IsComplete) return;

            string settings = string.Empty;
            // With the ID None, the service receives an empty settings string instead of
            // serialised settings.
            if (DispenseProviderID != DispenseProviderIDs.None) settings = DispenseSettingsSerializer.SerializeSIteSettings(DispenseProvider.SiteSettings);

            UpdateDispenseSettingsResponse response = DispenseSettingsService.UpdateChemistSiteSettings(DispenseProviderID, settings);
            if (!response.IsSuccessful)
            {
                // The service's response text becomes the validation message, and the window stays
                // open.
                ValidationMessage = response.Response;
            }
            else
            {
                // First cannot miss here, because DispenseProvider was found among summaries built
                // from this same list.
                IDispenseProvider dispenseProvider = _dispenseProviders.First(x => x.DispenseProviderID == DispenseProviderID);
                dispenseProvider.UpdateSiteSettings(settings);

                caller?.Close();
            }
        }
    }
}
