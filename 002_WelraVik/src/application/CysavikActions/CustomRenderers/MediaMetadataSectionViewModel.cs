/*
 * Backs a metadata section that starts out loading and is later filled either with label/value
 * rows by SetContent or with an error text by SetError. Both of those clear the loading flag,
 * re-raise the derived visibility and more-button properties, and ask WPF to requery commands.
 * MoreCommand passes the full model stored by SetContent to MoreRequested subscribers. Cancel
 * signals the token exposed through CancellationToken.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using Common;
using WelraVik.application.MediaInfo;

namespace WelraVik.application.CysavikActions.CustomRenderers;

public class MediaMetadataSectionViewModel : CysavikActions.ViewModels.CysavikActionViewModelBase
{

	public class Item
	{
		public string Label { get; }
		public string Value { get; }

		public Item(string label, string value)
		{
			Label = label;
			Value = value;
		}
	}

	private bool                   _isLoading = true;
	private string                 _errorMessage;
	private MediaMetadataInfo      _fullModel;
	private readonly RelayCommand _moreCommand;

	public bool IsLoading
	{
		get => _isLoading;
		private set
		{
			_isLoading = value;
			OnPropertyChanged();
			// IsContentVisible is derived from this flag, so bindings to it must be notified as
			// well.
			OnPropertyChanged(nameof(IsContentVisible));
		}
	}

	public string ErrorMessage
	{
		get => _errorMessage;
		private set
		{
			_errorMessage = value;
			OnPropertyChanged();
			OnPropertyChanged(nameof(IsContentVisible));
		}
	}

	/// <summary>
	/// The section stays visible while loading, while an error is shown, or while at least one row
	/// exists. It hides only once loading ends with no error and no rows.
	/// </summary>
	public bool IsContentVisible => IsLoading || !string.IsNullOrEmpty(ErrorMessage) || _items.Count > 0;

	private readonly System.Collections.ObjectModel.ObservableCollection<Item> _items = new();

	public System.Collections.ObjectModel.ObservableCollection<Item> Items => _items;

	/// <summary>
	/// All three conditions are needed. For example, SetContent with two rows but a null model
	/// hides the button.
	/// </summary>
	public bool ShowMoreButton => Config.EffectiveShowMore && _items.Count > 0 && _fullModel != null;

	public FLUIMediaInfoCfg Config { get; }

	public event System.Action<MediaMetadataInfo> MoreRequested;

	public ICommand MoreCommand => _moreCommand;

	private readonly System.Threading.CancellationTokenSource _cts = new();
	public System.Threading.CancellationToken CancellationToken => _cts.Token;

	public override void Cancel() => _cts.Cancel();

	public MediaMetadataSectionViewModel(FLUIMediaInfoCfg config)
	{
		// A null config falls back to a default instance, so ShowMoreButton can always read
		// Config.
		Config = config ?? new FLUIMediaInfoCfg();
		_moreCommand = new RelayCommand(_ => ShowMoreButton, _ => MoreRequested?.Invoke(_fullModel));
	}

	public void SetContent(System.Collections.Generic.IEnumerable<Item> items, MediaMetadataInfo fullModel)
	{
		_fullModel = fullModel;

		_items.Clear();
		foreach (var item in items)
			_items.Add(item);

		IsLoading = false;
		ErrorMessage = null;
		OnPropertyChanged(nameof(ShowMoreButton));
		OnPropertyChanged(nameof(IsContentVisible));
		// Prompts WPF to re-evaluate CanExecute, so the more button's enabled state follows
		// ShowMoreButton.
		System.Windows.Input.CommandManager.InvalidateRequerySuggested();
	}

	public void SetError(string message)
	{
		IsLoading = false;
		// Rows and the full model from an earlier SetContent are kept, so ShowMoreButton can still
		// be true after an error.
		ErrorMessage = message;
		OnPropertyChanged(nameof(ShowMoreButton));
		OnPropertyChanged(nameof(IsContentVisible));
		System.Windows.Input.CommandManager.InvalidateRequerySuggested();
	}
}
