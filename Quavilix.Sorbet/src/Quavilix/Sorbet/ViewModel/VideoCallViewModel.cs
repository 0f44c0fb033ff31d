/*
 * Backs a video call screen by tracking the video and audio mute state and the button labels. Each
 * command raises an event for its subscribers, then updates the state and the text here. The
 * constructor registers for OnSleep messages: on sleep, any stream that is not muted is muted and
 * marked. ProcessOnResume unmutes only the marked streams, so streams that were already muted
 * before sleep stay muted.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using static Quavilix.Sorbet.ViewModel.Images;
using Quavilix.Sorbet.ViewModel.Interfaces.Commanders;
using Quavilix.Sorbet.ViewModel.Interfaces.Handlers;
using Quavilix.Sorbet.ViewModel.Interfaces.Providers;
using System;
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel
{
	public class VideoCallViewModel : ExtendedViewModelBase, IViewTitleProvider, IBackHandler, IMuteVideoCommander, IMuteAudioCommander, ISwitchCameraCommander
	{
		public VideoCallViewModel(IAggregateService aggregateService) : base(aggregateService)
		{
			Messenger.Register<MessageResponse>(this, ActionMessageType.OnSleep, ProcessOnSleep);
		}

		private bool _videoMutedOnSleep;
		private bool _audioMutedOnSleep;

		/// <summary>
		/// Example: with video live and audio already muted, only video is toggled and
		/// _videoMutedOnSleep is set. On resume video is toggled back and audio stays muted.
		/// </summary>
		private void ProcessOnSleep(MessageResponse messageResponse)
		{
			// These calls toggle rather than force muting, so only unmuted streams are toggled
			// and remembered for resume.
			if (!VideoMuted)
			{
				ExecuteMuteVideo();
				_videoMutedOnSleep = true;
			}
			if (!AudioMuted)
			{
				ExecuteMuteAudio();
				_audioMutedOnSleep = true;
			}
		}

		#region ViewTitle

		public string ViewTitle => TermValue.VideoCallViewTitle;

		#endregion

		public event Action BackAction;
		public string VideoCallTitle => TermValue.VideoCallTitle;

		public void HandleBack()
		{
			// The flag is set before the event runs, so handlers already see BackActionInvoked as
			// true.
			BackActionInvoked = true;
			BackAction?.Invoke();
		}

		#region MuteVideoAction

		public event Action MuteVideoAction;

		/// <summary>
		/// Assigning VideoMuted directly neither invokes MuteVideoAction nor raises any
		/// notification.
		/// </summary>
		public bool VideoMuted { get; set; }

		public ICommand PerformMuteVideo => CreateCommand(ExecuteMuteVideo, () => CanExecuteMuteVideo);

		public bool CanExecuteMuteVideo => true;

		public void ExecuteMuteVideo()
		{
			// The event fires before the flag flips, so a handler reading VideoMuted sees the
			// state from before this toggle. Only the MuteVideoCommandText change is announced.
			MuteVideoAction?.Invoke();
			VideoMuted = !VideoMuted;
			RaisePropertyChanged(() => MuteVideoCommandText);
		}

		public string MuteVideoCommandText =>
			VideoMuted ? TermValue.UnmuteVideoCommandText : TermValue.MuteVideoCommandText;

		public string MuteVideoCommandImage => CommandImage.MuteVideo;
		#endregion

		#region MuteAudioAction

		public event Action MuteAudioAction;

		public bool AudioMuted { get; set; }

		public ICommand PerformMuteAudio => CreateCommand(ExecuteMuteAudio, () => CanExecuteMuteAudio);

		public bool CanExecuteMuteAudio => true;

		public void ExecuteMuteAudio()
		{
			// Same order as video: the event first, then the flag flip, then the label
			// notification.
			MuteAudioAction?.Invoke();
			AudioMuted = !AudioMuted;
			RaisePropertyChanged(() => MuteAudioCommandText);
		}

		public string MuteAudioCommandText =>
			AudioMuted ? TermValue.UnmuteAudioCommandText : TermValue.MuteAudioCommandText;

		public string MuteAudioCommandImage => CommandImage.MuteAudio;
		#endregion

		#region SwitchCameraAction

		public event Action SwitchCameraAction;

		public ICommand PerformSwitchCamera => CreateCommand(ExecuteSwitchCamera, () => CanExecuteSwitchCamera);

		public bool CanExecuteSwitchCamera => true;

		public void ExecuteSwitchCamera()
		{
			SwitchCameraAction?.Invoke();
		}

		public string SwitchCameraCommandText => TermValue.SwitchCameraCommandText;

		public string SwitchCameraCommandImage => CommandImage.SwitchCamera;
		#endregion

		protected override void ProcessOnResume(MessageResponse messageResponse)
		{
			base.ProcessOnResume(messageResponse);
			// Each marker is cleared first. The stream is toggled back only if it is still muted,
			// so a stream that was unmuted during sleep stays unmuted.
			if (_videoMutedOnSleep)
			{
				_videoMutedOnSleep = false;
				if (VideoMuted)
					ExecuteMuteVideo();
			}
			if (_audioMutedOnSleep)
			{
				_audioMutedOnSleep = false;
				if (AudioMuted)
					ExecuteMuteAudio();
			}
		}

		public override bool CanDownload(PushNotificationType pushNotificationType)
		{
			// Returns false for every push notification type.
			return false;
		}

		public bool BackActionInvoked { get; set; }
	}
}
