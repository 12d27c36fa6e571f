/*
 * Lists local database files and lets the user select one as active, delete one, open its
 * settings, or import an encrypted one by browsing; in quick-login mode a tap switches straight to
 * the tapped database. Loading fills FileList.List from a directory scan and marks the file whose
 * name matches the current database path as current and selected. Searching runs through a Filter
 * whose perform step builds a filtered list from List and whose publish step replaces ResultList.
 * UI positions index ResultList, while deletes and imports change List and then re-run the search
 * so ResultList catches up.
 */
using Android.Framework.Core.Application;
using Android.Framework.Core.Attribute;
using Android.Framework.Core.UIKit;
using Android.OS;
using TELNORO.Common.Encryption.V2;
using TELNORO.Common.Utilities.Extension;
using TELNORO.Common.Utilities.Exception;
using TELNORO.Common.Utilities.Models;
using TELNORO.Common.Utilities.Service;
using TELNORO.Event.Progress;
using TELNORO.Mobile.Infrastructure;
using TELNORO.Mobile.Infrastructure.File;
using TELNORO.Mobile.Infrastructure.SQLite;
using TELNORO.Mobile.Inspection;
using TELNORO.Style.Android;
using InspectionAndroid.Activities;
using InspectionAndroid.Interfaces;
using Plugin.DeviceInfo.Abstractions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace InspectionAndroid.Controllers
{
    [Navigation(typeof(RestoreDatabaseActivity), Idiom.Phone, Idiom.Tablet)]
    public class RestoreDatabaseController : RootController<IRestoreDatabaseActivity>
    {
        /// <summary>
        /// Per-row UI state paired with the file's DbInfo; SelectAt keeps at most one row Selected,
        /// and IsCurrent marks the file the app currently points at.
        /// </summary>
        public class Instance
        {
            public long Id { get; set; }

            public bool Selected { get; set; }

            public bool IsCurrent { get; set; }

            public Instance(long id)
            {
                Id = id;
            }
        }

        #region delegate
        #endregion

        #region wiget
        #endregion

        #region field

        /// <summary>
        /// Created in ViewCreate; SearchResult depends on it, so it must not run before ViewCreate.
        /// </summary>
        private Filter _Filter;

        /// <summary>
        /// Running id counter shared by loading and importing and never reset, so ids stay distinct
        /// within this controller even after deletes.
        /// </summary>
        private int _IdLastCount;

        #endregion

        #region property

        /// <summary>
        /// When true, tapping a row finishes or logs in at once instead of waiting for Submit.
        /// </summary>
        public bool QuickLogin { get; }

        public bool HasLogin => AppSetting.USER != null;

        /// <summary>
        /// List holds every row and ResultList the rows currently shown after filtering.
        /// </summary>
        public FilterList<InstanceObject<Instance, DbInfo>> FileList { get; private set; } = new FilterList<InstanceObject<Instance, DbInfo>>();

        #endregion

        #region constructor
        public RestoreDatabaseController(bool quick_login = false)
        {
            QuickLogin = quick_login;
        }
        #endregion

        #region override

        protected override void ViewCreate(Bundle instance_state)
        {
            base.ViewCreate(instance_state);
            ApplicationController.ConEx.Exception(() =>
            {
                // Both handlers are attached here, so search results only reach the UI after this
                // runs.
                _Filter = new Filter(500);
                _Filter.OnPerformFilter += Filter_OnPerformFilter;
                _Filter.OnPublishResult += Filter_OnPublishResult;
            }, Activity, MethodBase.GetCurrentMethod());
        }

        protected override async void ControllerLoaded()
        {
            // The indicator is hidden after the wrapped work returns.
            TELNOROIndicator.ShowLoading();

            await ApplicationController.ConEx.ExceptionAsync(async () =>
            {
                // The scan runs on a background thread; List and ResultList start as the same list
                // object, so no filter is applied yet.
                FileList.List = FileList.ResultList = await Task.Run(() => TELNORO.Mobile.Infrastructure.File.FileHandler.GetDbInfoFromDirectory(AppSetting.DISTRIBUTOR, AppSetting.DATABASE_DIRECTORY).Select((x, i) => InstanceObject.Create(new Instance(_IdLastCount++), x)).ToList());
                // Only file names are compared, so DB_PATH ".../x/a.db" matches the first listed
                // entry named "a.db" whatever its folder.
                string path = Path.GetFileName(AppSetting.DB_PATH);
                int index = FileList.List.FindIndex((x) => x.Source.FileName == path);
                if (index != -1)
                {
                    FileList.List[index].Instance.Selected = FileList.List[index].Instance.IsCurrent = true;
                }
                IUIActivity.NotifyDataSetChanged();
            }, Activity, MethodBase.GetCurrentMethod());

            TELNOROIndicator.Hide();
        }

        #endregion

        #region IAction

        /// <summary>
        /// position indexes ResultList; the loop clears selection across the full List, including
        /// rows hidden by the filter, redrawing each at its ResultList index.
        /// </summary>
        public void SelectAt(int position)
        {
            for (int i = 0; i < FileList.List.Count; i++)
            {
                var e = FileList.List[i];
                if (e.Instance.Selected)
                {
                    e.Instance.Selected = false;
                    IUIActivity.NotifyItemChanged(FileList.ResultList.IndexOf(e));
                }
            }
            var item = FileList.ResultList[position];
            item.Instance.Selected = true;
            IUIActivity.NotifyItemChanged(position);
            if (QuickLogin)
            {
                if (item.Instance.IsCurrent)
                {
                    Activity.Finish();
                } 
                else
                {
                    // Quick login on a non-current file opens and logs into that file rather than
                    // just recording the choice.
                    Login(FileList.ResultList[position].Source.FilePath);
                }
            }
        }

        public void Submit()
        {
            ApplicationController.ConEx.Exception(() =>
            {
                // Searches the full List, so a selected row hidden by the search still counts.
                var selected_item = FileList.List.FirstOrDefault((x) => x.Instance.Selected);
                if (selected_item == null)
                {
                    new TELNOROException("Please select an item").Throw();
                }
                // The path is stored first; a logged-in user who chose a different file is then
                // logged out, otherwise the screen just closes.
                Configuration.SetDbPath(selected_item.Source.FilePath);
                if (AppSetting.USER == null || selected_item.Instance.IsCurrent)
                {
                    Activity.Finish();
                }
                else
                {
                    RootController.LoginController?.Logout();
                }
            }, Activity, MethodBase.GetCurrentMethod());
        }

        public async void DeleteAt(int position)
        {
            await ApplicationController.ConEx.ExceptionAsync(async () =>
            {
                bool res = await UIAlertDialog.AlertConfirmationAsync(Activity, null, "Do you want to continue?");
                if (res)
                {
                    InstanceObject<Instance, DbInfo> item = FileList.ResultList[position];
                    string path = item.Source.FilePath;
                    // Because && binds tighter than ||, this skips when the file is missing, or
                    // when a user is logged in and the row has the current database's file name.
                    if (!File.Exists(path) || AppSetting.USER != null && Path.GetFileName(AppSetting.DB_PATH) == item.Source.FileName)
                    {
                        return;
                    }
                    if (item.Instance.IsCurrent)
                    {
                        // The stored path is cleared before the file it points at is removed.
                        Configuration.SetDbPath(null);
                    }
                    // Each database has a companion folder named after its file without extension,
                    // e.g. "a.db" uses folder "a" under the files directory.
                    string db_directory = UtilUri.PathCombine(AppSetting.DATABASE_FILES_DIRECTORY, Path.GetFileNameWithoutExtension(path));
                    if (Directory.Exists(db_directory))
                    {
                        Directory.Delete(db_directory, true);
                    }
                    File.Delete(path);

                    FileList.List.Remove(item);

                    // Re-running the search rebuilds ResultList without the removed row.
                    SearchResult(IActivity.SearchText);

                    ToastShowShort("File deleted");
                }
            }, Activity, MethodBase.GetCurrentMethod());
        }

        public void SearchResult(string text)
        {
            // Results arrive later through Filter_OnPublishResult, not on return.
            _Filter.InvokeFilterWithInterval(text);
        }

        public void PresentSetting(int position)
        {
            IUIActivity.StartActivity(new SettingController(FileList.ResultList[position].Source.FilePath, null));
        }

        /// <summary>
        /// Lets the user pick one file, checks its extension case-sensitively (".DB" is rejected),
        /// verifies it, decrypts it into a temporary file and moves it under a unique name into the
        /// database directory.
        /// </summary>
        public async void Browse()
        {
            TELNOROIndicator.ShowLoading();
            await ApplicationController.ConEx.ExceptionAsync(async () =>
            {
                var files = await RootController.GetFileContentAsync(IUIActivity, "*/*", false);
                // An empty result means nothing was picked, and nothing happens.
                if (files.Length != 0)
                {
                    string path = files[0].FullPath;
                    string fn = Path.GetFileName(path);
                    if (Path.GetExtension(path) != ".db" && Path.GetExtension(path) != ".db3")
                    {
                        throw new IOException("Not a valid file");
                    }
                    await Task.Run(() => TELNORO.Mobile.Infrastructure.File.FileHandler.VerifyDb(AppSetting.DISTRIBUTOR, path));
                    // A GUID-based name in the temp directory keeps the decryption target apart
                    // from existing files.
                    string temp_fn = Path.Combine(AppSetting.TEMP_DIRECTORY, $"{Guid.NewGuid().ToString().ToUpper()}{Path.GetExtension(fn)}");
                    // The formatter builds candidate names as name(num) so an existing database of
                    // the same name is not overwritten.
                    string output = TELNORO.Common.Utilities.Service.FileHandler.CreateUFNameByRunningNumber(Path.Combine(AppSetting.DATABASE_DIRECTORY, fn), (fn, num) => $"{fn}({num})");
                    try
                    {
                        if (File.Exists(temp_fn))
                        {
                            File.Delete(temp_fn);
                        }
                        FileDecrypt process = new FileDecrypt(1000000, path, temp_fn);
                        // Progress text shows percentage and megabytes done of the total.
                        process.Progress += (s, e) => TELNOROIndicator.Message = $"{e.Percentage}% {e.PositionToMByte}MB of {e.LengthToMByte}MB";
                        await process.TELNOROExecuteAsync(AppSetting.PRODUCT_CODE);
                        // The move happens only after decryption completes, so a failed run leaves
                        // nothing in the database directory; finally removes the temp file in
                        // every case.
                        File.Move(temp_fn, output);
                        using SQLiteConnection connection = new SQLiteConnection(output, false);
                        var list = FileList.List;
                        var instance = new Instance(_IdLastCount++);
                        var info = await Task.Run(() => TELNORO.Mobile.Infrastructure.File.FileHandler.GetDbInfo(connection, output, AppSetting.DISTRIBUTOR));
                        // New imports go to the top of the full list, then the search is re-run so
                        // they appear if they match.
                        list.Insert(0, InstanceObject.Create(instance, info));
                        SearchResult(IActivity.SearchText);
                        ToastShowShort("File added");
                    }
                    finally
                    {
                        if (File.Exists(temp_fn))
                        {
                            File.Delete(temp_fn);
                        }
                    }
                }
            }, Activity, MethodBase.GetCurrentMethod());
            TELNOROIndicator.Hide();
        }

        #endregion

        #region method 

        /// <summary>
        /// Logs the current user into the database at path on a background thread, records the
        /// path, then closes the screen, after a license-expiry alert when one is due. Any failure
        /// restores selection to the current row and shows the error. Being async void, callers
        /// continue before it finishes.
        /// </summary>
        private async void Login(string path)
        {
            TELNOROIndicator.ShowLoading();
            try
            {
                using (SQLiteConnection connection = new SQLiteConnection(path, false))
                {
                    await Task.Run(() => Configuration.Login(connection, AppSetting.USER.USERID, null, Configuration.HasLoginCredential(out _), false, false));
                    Configuration.SetDbPath(path);

                    if (TELNORO.Mobile.Infrastructure.Credentials.License.HasWarning(AppSetting.LICENSE, AppSetting.TIME_ZONE.Now))
                    {
                        UIAlertDialog.ShowAlert(Activity, null, string.Format("Your license will be expire on {0:dd-MMMM-yyyy}", AppSetting.LICENSE.EXPIRY_DATE), (s, e) => Activity.Finish());
                    }
                    else
                    {
                        Activity.Finish();
                    }

                    // Runs after Finish is requested; Finish does not stop this method.
                    Configuration.InvokeReset();
                }
            }
            catch (Exception ex)
            {
                // Reverts the tap made in SelectAt so the selection again reflects the active
                // database.
                FileList.List.ForEach((x) => x.Instance.Selected = false);
                var e = FileList.List.FirstOrDefault((x) => x.Instance.IsCurrent);
                if (e != null)
                {
                    e.Instance.Selected = true;
                    IUIActivity.NotifyDataSetChanged();
                }
                ApplicationController.ShowExceptionAlert(Activity, ex);
            }
            TELNOROIndicator.Hide();
        }

        #endregion

        #region update UI

        private object Filter_OnPerformFilter(object sender, DataFilterEventArgs e)
        {
            // Lower-cased constraint; null or whitespace text returns List itself, so ResultList
            // then shares the full list.
            string constraint = ((string)e.Constraint)?.ToLower();
            if (!UtilValidation.IsNullOrWhiteSpace(constraint))
            {
                // A row matches when HasTextContain accepts the text against its file name or
                // vessel id.
                return FileList.List.Where((x) => ApplicationController.HasTextContain(constraint, x.Source.FileName, x.Source.VesselId)).ToList();
            }
            else
            {
                return FileList.List;
            }
        }

        private void Filter_OnPublishResult(object sender, DataFilterEventArgs e)
        {
            ApplicationController.ConEx.Exception(() =>
            {
                // The result is whatever Filter_OnPerformFilter returned, cast back to the row
                // list type.
                FileList.ResultList = (List<InstanceObject<Instance, DbInfo>>)e.Result;
                UIActivity.NotifyDataSetChanged();
            }, Activity, MethodBase.GetCurrentMethod());
        }

        #endregion
    }
}
