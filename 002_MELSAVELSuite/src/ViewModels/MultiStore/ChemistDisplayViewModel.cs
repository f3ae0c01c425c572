/*
 * Holds one chemist account's display fields (account key, name, last update time, default and
 * delete flags) as bindable properties, each setter going through the base class SetProperty. An
 * instance is either left blank or filled once from a ChemistDisplayModel.
 */
using System;
using MELSAVEL.Common.ViewModels.Base;
using MELSAVEL.Suite.Models.MultiStore;

namespace MELSAVEL.Suite.ViewModels.MultiStore
{
    public class ChemistDisplayViewModel : ViewModelBase
    {
        private string _accountKey = "";
        private string _chemistName = "";
        private DateTime _lastUpdated;
        private bool _isDefault;
        private bool _canDelete;

        public string AccountKey
        {
            get => _accountKey;
            set => SetProperty(ref _accountKey, value);
        }

        public string ChemistName
        {
            get => _chemistName;
            set => SetProperty(ref _chemistName, value);
        }

        public DateTime LastUpdated
        {
            get => _lastUpdated;
            set => SetProperty(ref _lastUpdated, value);
        }

        public bool IsDefault
        {
            get => _isDefault;
            set => SetProperty(ref _isDefault, value);
        }

        public bool CanDelete
        {
            get => _canDelete;
            set => SetProperty(ref _canDelete, value);
        }

        public ChemistDisplayViewModel()
        {
        }

        public ChemistDisplayViewModel(ChemistDisplayModel model)
        {
            // A null model leaves the defaults: empty strings, a default DateTime and false for
            // both flags.
            if (model == null) return;

            // The constructor writes the backing fields rather than the properties, so no
            // property-change notification fires while the object is built; null strings from the
            // model become "".
            _accountKey = model.AccountKey ?? "";
            _chemistName = model.ChemistName ?? "";
            _lastUpdated = model.LastUpdated;
            _isDefault = model.IsDefault;
            _canDelete = model.CanDelete;
        }
    }
}
