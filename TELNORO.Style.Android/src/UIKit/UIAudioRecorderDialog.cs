/*
 * Records microphone audio to a given file path while a touch on a view is held, shows an
 * elapsed-time counter beside that view, and passes the file's Uri to subscribers when the press
 * ends. StartAudioRecorder is fed the view's touch events: on Down it opens the dialog, and Show
 * subscribes to the activity's touch dispatch and starts the recorder. A finger Up or Cancel, or
 * the timer reaching MaxDuration, calls Hide, which unsubscribes and runs Stop. Stop releases the
 * recorder and hands over the file only if it lasted longer than MinDuration; shorter files are
 * deleted.
 */
using Android.Content.PM;
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using Android.Graphics;
using Android.Media;
using Android.Views;
using Android.Widget;
using TELNORO.Common.Utilities.Extension;
using System;
using System.IO;
using System.Timers;
using Uri = Android.Net.Uri;

namespace TELNORO.Style.Android.UIKit
{
    public class UIAudioRecorderDialog : UIActivityDialog
    {
        /// <summary>
        /// Seconds; a recording must last strictly longer than this to be kept, so with 2 a 2.0 s
        /// take is deleted.
        /// </summary>
        public static int MinDuration { get; set; } = 2;

        /// <summary>
        /// Seconds; the timer hides the dialog once elapsed time reaches this, so with 300
        /// recording ends after about five minutes.
        /// </summary>
        public static int MaxDuration { get; set; } = 300;

        public event Action<Uri> OnSuccessed;

        public override View ViewFocusWhenHiding => _ParentView;

        private View _ParentView;

        private LinearLayout _MainContainer;

        private UITextLabel _CounterTV;

        private Timer _Timer;

        private MediaRecorder _Recorder;
        private string _Path;
        private DateTime _FileCreationDate;

        public UIAudioRecorderDialog(UIActivity activity, View view, String path) : base(activity)
        {
            _ParentView = view;
            _Path = path;
            InitLayout();
        }

        protected virtual void InitLayout()
        {
            // System.Timers.Timer ticks every 1000 ms on a thread-pool thread, so its handler must
            // marshal UI work.
            _Timer = new Timer(1000);
            _MainContainer = new LinearLayout(Activity);
            _CounterTV = new UITextLabel(Activity);

            _MainContainer.SetMatchParent();
            _CounterTV.SetWrapContent();

            _CounterTV.FontDefaultBold(30);
            _CounterTV.SetTextColor(Color.White);
            _CounterTV.Text = "00:00";

            _Timer.Elapsed += Timer_Elapsed;

            _MainContainer.AddView(_CounterTV);
            AddView(_MainContainer);
        }

        public override bool ViewBackPressed()
        {
            return false;
        }

        public override void Show()
        {
            this.UIActivity.OnDispatchTouchEvent += UIActivity_OnDispatchTouchEvent;

            base.Show();

            // The recorder starts only after the touch handler is attached and the dialog is
            // shown.
            this.InitRecorder();
        }

        public override void Hide()
        {
            this.UIActivity.OnDispatchTouchEvent -= UIActivity_OnDispatchTouchEvent;

            base.Hide();

            // Stop runs after the dialog is hidden, so the success event fires with the dialog
            // already gone.
            this.Stop();
        }

        private void InitRecorder()
        {
            try
            {
                _Recorder = new MediaRecorder();
                _Recorder.SetAudioSource(AudioSource.Mic);
                _Recorder.SetOutputFormat(OutputFormat.Mpeg4);
                _Recorder.SetAudioEncoder(AudioEncoder.Aac);
                _Recorder.SetAudioEncodingBitRate(16);
                _Recorder.SetAudioSamplingRate(44100);
                _Recorder.SetOutputFile(_Path);
                _Recorder.Prepare();
                _Recorder.Start();

                // Start time is taken once recording has started; the timer and the length
                // check both measure from it.
                _FileCreationDate = DateTime.Now;
                _Timer.Start();
            }
            catch (Exception ex)
            {
                Toast.MakeText(Activity, ex.Message, ToastLength.Long).Show();
                _Recorder = null;
                if (File.Exists(_Path))
                {
                    File.Delete(_Path);
                }
                this.Hide();
            }
        }


        private void Stop()
        {
            try
            {
                _Timer?.Stop();
                _Recorder?.SetOnErrorListener(null);
                _Recorder?.SetOnInfoListener(null);
                _Recorder?.SetPreviewDisplay(null);
                _Recorder?.Stop();
                _Recorder?.Release();
                _Recorder = null;

                // Subscribers are notified only when the recorder stopped without throwing.
                this.InvokeEventIfQualify();
            }
            catch (Exception ex)
            {
                _Recorder?.Release();
                _Recorder = null;

                // A stop that throws with exactly this message still has its file checked and
                // possibly delivered; any other error only shows a toast.
                if(ex.Message == "stop failed.")
                {
                    this.InvokeEventIfQualify();
                }
                else
                {
                    Toast.MakeText(Activity, ex.Message, ToastLength.Long).Show();
                }
            }
        }

        private void InvokeEventIfQualify()
        {
            // Nothing to report when the file was never written or was deleted during setup.
            if (!File.Exists(_Path))
            {
                return;
            }

            if ((DateTime.Now - _FileCreationDate).TotalSeconds <= MinDuration)
            {
                File.Delete(_Path);

                Toast.MakeText(Activity, "Please hold and speak", ToastLength.Short).Show();

                return;
            }

            OnSuccessed?.Invoke(Uri.FromFile(new Java.IO.File(_Path)));
        }

        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Elapsed time is measured from the moment recording started, not counted from ticks.
            var duration = DateTime.Now - _FileCreationDate;

            Activity.RunOnUiThread(() =>
            {
                // Example: 65 seconds elapsed shows "01:05"; Minutes wraps at an hour, so the
                // display shows only minutes and seconds.
                _CounterTV.Text = string.Format("{0:00}:{1:00}", duration.Minutes, duration.Seconds);
            });

            if(duration.TotalSeconds >= MaxDuration)
            {
                // Hide touches views and the recorder, so it is posted to the UI thread rather
                // than run on the timer thread.
                Activity.RunOnUiThread(this.Hide);
            }
        }

        private void UIActivity_OnDispatchTouchEvent(object sender, MotionEvent e)
        {
            // Lifting or cancelling any touch in the activity ends recording, since the press that
            // started it is over.
            if(e.ActionMasked == MotionEventActions.Up || e.ActionMasked == MotionEventActions.Cancel)
            {
                this.Hide();
            }
        }

        private void SetViewPosition(View view)
        {
            // Places the counter beside the pressed view on whichever side has more room.
            var point = view.GetLocationInWindow();
            // Distance from the view's left edge to the right edge of this dialog's parent; 0
            // width if the parent is not a View. Example: width 1080, X 800 gives 280, and 800 >=
            // 280 puts the counter on the right side with a right margin of 280 plus 20 dp.
            var rightPos = ((Parent as View)?.Width ?? 0) - point.X;

            if (point.X >= rightPos)
            {
                _MainContainer.SetGravity(GravityFlags.Right);
                _CounterTV.SetMarginLeft(0);
                _CounterTV.SetMarginRight(rightPos + 20.ToDp());
            }
            else
            {
                _MainContainer.SetGravity(GravityFlags.Left);
                _CounterTV.SetMarginLeft(point.X + view.Width + 20.ToDp());
                _CounterTV.SetMarginRight(0);
            }

            // Top margin sits half a view height above the view's top in window coordinates.
            _CounterTV.SetMarginTop(point.Y - view.Height / 2);
        }

        public static async void StartAudioRecorder(View view, View.TouchEventArgs e, String path, Action<Uri> handler)
        {
            if (e.Event.ActionMasked == MotionEventActions.Down)
            {
                var activity = (UIActivity)view.Context;

                // Stops ancestors such as scroll containers from taking the gesture while the
                // finger is held.
                view.Parent.RequestDisallowInterceptTouchEvent(true);

                // When permission is missing it is only requested; no dialog opens, so the user
                // must press again after granting.
                if (!activity.CheckCallingOrSelfPermissions(PMPermission.RecordAudio).IsAllPermissionsGranted())
                {
                    await activity.RequestPermissionsAsync(PMPermission.RecordAudio);
                }
                else
                {
                    var dialog = new UIAudioRecorderDialog(activity, view, path);
                    dialog.OnSuccessed += handler;
                    dialog.Show();
                    // Positioning runs after Show so the dialog is attached and its Parent is
                    // available for the width check.
                    dialog.SetViewPosition(view);
                }
            }
            else if(e.Event.ActionMasked == MotionEventActions.Up || e.Event.ActionMasked == MotionEventActions.Cancel)
            {
                // Hands touch interception back to the parent once the press ends.
                view.Parent.RequestDisallowInterceptTouchEvent(false);
            }
        }
    }
}
