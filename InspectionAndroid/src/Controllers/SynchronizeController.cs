/*
 * Replicates a local SQLite database with the server while the screen shows progress and a
 * dim-screen wake lock is held. ControllerLoaded opens the connection and starts Synchronize,
 * which builds the replicator's named resources and runs it. During the run the replicator calls
 * back into ProgressNotify, into TimeZoneConfirmation and GetUserCredential to ask the user, and
 * into a notification handler that hides the cancel button. Cancel and the credential wait share
 * one cancellation token source. A failed replication marks the screen as failed. A failure in the
 * steps after a successful replication logs the user out.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

using Android.Content;
using Android.OS;

using Android.Framework.Core.UIKit;
using Android.Framework.Core.Application;
using Android.Framework.Core.Attribute;

using Replicator;
using Replicator.Resource;
using Replicator.Resource.Http;

using TELNORO.Common.Utilities.Extension;

using TELNORO.Mobile.Inspection;
using TELNORO.Mobile.Inspection.Synchronization;

using TELNORO.Mobile.Infrastructure.Models;
using TELNORO.Mobile.Infrastructure.SQLite;
using TELNORO.Mobile.Infrastructure.Synchronization;
using TELNORO.Mobile.Infrastructure.Synchronization.Resource;

using InspectionAndroid.Activities;
using InspectionAndroid.Interfaces;

using TELNORO.Style.Android;

namespace InspectionAndroid.Controllers
{
  [NavigationAttribute(typeof(SynchronizeActivity), Plugin.DeviceInfo.Abstractions.Idiom.Phone, Plugin.DeviceInfo.Abstractions.Idiom.Tablet)]
  public class SynchronizeController : RootController<ISynchronizeActivity>, Replicator.IProgressListener
  {
    /// <summary>
    /// A new source is created in each Synchronize run. Before that, Cancel does nothing.
    /// </summary>
    private CancellationTokenSource _CancellationTokenSource;

    public event EventHandler OnSuccessed;

    public string DbPath { get; }
    /// <summary>
    /// This is replaced when the user submits new credentials during GetUserCredential.
    /// </summary>
    public TELNORO_SEC_USER User { get; private set; }

    public bool VerifyCredential { get; }

    private SQLiteConnection _Connection;

    public SynchronizeController(string path, TELNORO_SEC_USER user, bool verify)
    {
      DbPath = path;
      User = user;
      VerifyCredential = verify;
    }

    protected override void ControllerLoaded()
    {
      // The connection must exist before Synchronize, because the replicator, GetDbInfo and Login
      // all use it.
      _Connection = new SQLiteConnection(DbPath, false);
      this.Synchronize();
    }

    private async void Synchronize()
    {
      var manager = (PowerManager)UIActivity.GetSystemService(Android.Content.Context.PowerService);
      // The lock is released in the finally block, so it is freed on success and on failure alike.
      var wake = manager.NewWakeLock(WakeLockFlags.ScreenDim, "Synchronization");

      try
      {
        wake.Acquire();

        _CancellationTokenSource = new CancellationTokenSource();

        IActivity.StatusText = "Synchronizing";
        IActivity.StageText = "0/0";
        IActivity.TaskText = "0%";

        IActivity.HasCancel = true;
        IActivity.HasError = false;

        IActivity.Start();

        // The resources are looked up by name. The HttpClient timeout of -1 ms means no time
        // limit.
        var setting = new ReplicatorSettings()
        {
          BufferSize = 1000000,
          Resources = new ResourceCollection()
          {
            { "Http" , new HttpClient(new Xamarin.Android.Net.AndroidMessageHandler(){ ConnectTimeout = TimeSpan.Zero, ReadTimeout = TimeSpan.Zero }) { Timeout = TimeSpan.FromMilliseconds(-1) } },
            { "Db", this._Connection },
            { "TZInput", new InputResource<bool>(this.TimeZoneConfirmation) },
            { "AuthInput", new InputResource<TELNORO_SEC_USER>(this.GetUserCredential) },
            { "Notification", new NotifyResource(x => { RunOnUiThread(() => { this.IActivity.HasCancel = false; }); }) }
          }
        };

        // Set Sync properties
        var information = TELNORO.Mobile.Infrastructure.Credentials.Configuration.GetDbInfo(this._Connection);

        setting.GlobalEnvironment.DocumentCache = Configuration.GetDocumentCacheDirectoryFromPath(this.DbPath);
        setting.GlobalEnvironment.UserId = this.User.USERID;
        setting.GlobalEnvironment.UserPassword = this.User.PASSWORD;

        // The builder gets the database version read from this same connection.
        var replicator = new Replicator.Replicator(new TELNORO.Mobile.Inspection.Synchronization.Distributor().ToBuilder(information.DB_VERSION, information.DB_VERSION), setting);
        replicator.ProgressListener = this;
        await replicator.ExecuteAsync(this._CancellationTokenSource.Token);

        // This inner block handles errors after a completed replication apart from errors in
        // replication itself. Its alert uses the login controller's activity, because the sync
        // screen may already have been popped.
        try
        {
          if (this.VerifyCredential)
          {
            await Task.Run(() =>
            {
              // Login runs on a thread-pool thread through Task.Run, and the UI thread is not
              // blocked.
              Configuration.Login(this._Connection, this.User.USERID, null, Configuration.HasLoginCredential(out string msg), false, false);
            });
          }

          this.UIActivity.PopOrFinishActivity();

          this.ToastShowShort("Synchronized Successfully");
          this.OnSuccessed?.Invoke(this, EventArgs.Empty);

          // The paths are compared case-insensitively, so "/Data/A.db" matches "/data/a.db".
          if (this.DbPath?.ToLower() == AppSetting.DB_PATH?.ToLower())
          {
            Configuration.InvokeReset();
          }
        }
        catch (Exception e)
        {
          // Logout when error occurred
          RootController.LoginController?.Logout();
          ApplicationController.ShowExceptionAlert(LoginController?.Activity, e);
        }

      }
      catch (Exception e)
      {
        // In the failed state the cancel button is hidden and the error state is shown.
        this.IActivity.HasCancel = false;
        this.IActivity.HasError = true;

        this.IActivity.StatusText = "Synchronize Failed";

        ApplicationController.ShowExceptionAlert(this.Activity, e);
      }
      finally
      {
        wake.Release();
      }
    }

    // UI cross threading
    public void ProgressNotify(Progression progress)
    {
      this.RunOnUiThread(() =>
      {
        // Skipping a zero task count avoids a division by zero, and the "0/0" text stays in place.
        if (progress.TotalTask == 0) return;

        this.IActivity.StageText = $"{progress.CurrentTask}/{progress.TotalTask}";
        // Integer division gives whole percentages. For example, task 3 of 8 gives 300/8 = 37.
        this.IActivity.StageProgress = (progress.CurrentTask * 100) / progress.TotalTask;

        this.IActivity.TaskText = $"{progress.Progress}%";
        this.IActivity.TaskProgress = progress.Progress;
      });
    }

    public void Cancel()
    {
      this._CancellationTokenSource?.Cancel();
    }

    private Task<bool> TimeZoneConfirmation(params object[] args)
    {
      // args[0] is the message shown to the user. The result is the user's confirm or decline.
      return UIAlertDialog.AlertConfirmationAsync(this.Activity, null,
        (string)args[0]
      );
    }

    private async Task<TELNORO_SEC_USER> GetUserCredential(params object[] args)
    {
      // args[0] is shown as a toast before the login screen opens for the current user id.
      this.ToastShowShort((string)args[0]);

      var controller = new SettingLoginController(this.User.USERID);
      // Because the source is linked, cancelling the synchronization also ends this wait.
      // Submitting cancels only this source.
      var source = CancellationTokenSource.CreateLinkedTokenSource(this._CancellationTokenSource.Token);
      TELNORO_SEC_USER user = null;

      controller.OnSubmitted += (v, u) =>
      {
        this.User = user = u;
        source.Cancel();
      };

      this.RunOnUiThread(() =>
      {
        // The login screen is started on the UI thread, because the replicator calls this method
        // from elsewhere.
        this.IUIActivity.StartActivity(ApplicationController.GetNavController(controller));
      });

      // Waits with no time limit. The submit handler or a cancel of the synchronization ends the wait.
      await UtilTask.Delay(Timeout.Infinite, source.Token);

      // Both ways of ending the wait cancel the token, so the null user tells them apart. Only an
      // ended wait with no submitted user throws.
      if (user == null)
      {
        source.Token.ThrowIfCancellationRequested();
      }

      return user;
    }
  }
}
