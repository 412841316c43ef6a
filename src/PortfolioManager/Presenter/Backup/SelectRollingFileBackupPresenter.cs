/*
 * Lets the user pick one of the rotator's backup files in a dialog. The list is built once, in the
 * constructor, from the backup paths that exist on disk at that moment. Each entry records its
 * index in the rotator's path array and the file's creation time. OK accepts only when an item is
 * selected, clearing CancelClicked and refreshing the view. With no selection it shows an error
 * message and the dialog stays as it was.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using PortfolioManager.Core;

namespace PortfolioManager.Presenter.Backup
{
    public class SelectRollingFileBackupPresenter : ViewHolder<ISelectRollingFileBackupView>
    {
        private readonly ResultList<BackupFileItem> backupFileItems;
        private BackupFileItem selectedBackupFileItem;

        #region Construct
        
        public SelectRollingFileBackupPresenter(ISelectRollingFileBackupView view, PortfolioFileRotator rollingFileBackup) : base(view)
        {
            backupFileItems = CreateBackupFileItems(rollingFileBackup);
            CancelCommand = new RelayCommand(() =>
            {
                View.Refresh();
            });
            OkCommand = new RelayCommand(OnOkClicked);
        }
        
        #endregion
        
        #region Public Properties

        public ICommand CancelCommand { get; }
        
        public ICommand OkCommand { get; }
        
        public IReadOnlyList<BackupFileItem> BackupFileItems => backupFileItems;
        
        public BackupFileItem SelectedBackupFileItem
        {
            get => selectedBackupFileItem;
            set => SetProperty(ref selectedBackupFileItem, value, () => SelectedBackupFileItem);
        }
        
        /// <summary>
        /// This starts true and only OnOkClicked with a selection sets it false, so Cancel or any
        /// other way out leaves it reporting a cancel.
        /// </summary>
        public bool CancelClicked { get; private set; } = true;

        #endregion

        #region Private Methods
        
        private static ResultList<BackupFileItem> CreateBackupFileItems(PortfolioFileRotator rollingFileBackup)
        {
            // The capacity comes from GetBackupCount, but missing files are skipped, so the list
            // can be shorter. Number keeps the loop index, so if only paths 0 and 2 exist the
            // items are numbered 0 and 2.
            ResultList<BackupFileItem> backupFileItems = new ResultList<BackupFileItem>(rollingFileBackup.GetBackupCount());
            for (int i = 0; i < rollingFileBackup.GetBackupPaths().Length; ++i)
            {
                string fileName = rollingFileBackup.GetBackupPaths()[i];
                // Paths whose files no longer exist are left out rather than shown without a date.
                if (File.Exists(fileName))
                {
                    // The date shown is the creation time: the backup's copy sets it, and the
                    // rotation's moves keep it.
                    DateTime creationTime = File.GetCreationTime(fileName);
                    BackupFileItem backupFileItem = new BackupFileItem(i, Path.GetFileName(fileName), creationTime);
                    backupFileItems.Add(backupFileItem);
                }
            }

            return backupFileItems;
        }

        private void OnOkClicked()
        {
            // Without a selection, CancelClicked stays true and the view is not refreshed. The
            // user gets an error box instead.
            if (SelectedBackupFileItem != null)
            {
                CancelClicked = false;
                View.Refresh();
            }
            else
            {
                View.GetDialogService().ShowMessage(ResourceStrings.Lookup(-467473780), ResourceStrings.Lookup(-467439702), MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.None);
            }
        }
        
        private string SelectedBackupFileItemProperty()
        {
            return Get(() => SelectedBackupFileItem);
        }
        
        #endregion
    }
}
