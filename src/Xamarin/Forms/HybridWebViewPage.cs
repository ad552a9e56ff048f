/*
 * Shows a web page in a hybrid web view under a row of native Save, Delete, Edit and Create
 * buttons, set inside a navigation drawer. The view reports start and error through registered
 * callbacks and posts JSON messages to HandleJSMessage, which drives the UI. The view and buttons
 * stay hidden until a LoadComplete message arrives, and a Post message answers a save.
 * PartialWebView and ActivityIndicator are static, so all instances share one indicator and each
 * new page replaces the view.
 */
using System;
using System.Collections.Generic;
using ZalsaRia;
using ZalsaRia.CustomControls;
using ZalsaRia.HelperClasses;
using Newtonsoft.Json;
using Syncfusion.SfNavigationDrawer.XForms;
using Xamarin.Forms;

namespace Xamarin.Forms
{
	public class HybridWebViewPage : ContentPage
	{
		public static HybridWebView PartialWebView;
		public static ActivityIndicator ActivityIndicator = new ActivityIndicator();
		public SfNavigationDrawer NavigationDrawer;
		public Button saveButton;
		public Button deleteButton;
		public Button editButton;
		public Button buttonCreate;

		public HybridWebViewPage(string uri)
		{
			// Starts hidden; only a LoadComplete message makes it visible.
			PartialWebView = new HybridWebView { Uri = uri, IsVisible = false, VerticalOptions = LayoutOptions.FillAndExpand };
			PartialWebView.RegisterAction(HandleJSMessage);
			PartialWebView.RegisterStart(LoadingStart);
			PartialWebView.RegisterError(HandleWebViewError);
			PartialWebView.RegisterFinish(LoadingFinished);

			saveButton = new Button { Text = "Save", IsVisible = false };
			saveButton.Clicked += SaveButton_Clicked;
			deleteButton = new Button { Text = "Delete", IsVisible = false };
			editButton = new Button { Text = "Edit", IsVisible = false };
			buttonCreate = new Button { Text = "Create", IsVisible = false };
			var buttons = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { saveButton, deleteButton, editButton, buttonCreate } };

			NavigationDrawer = new SfNavigationDrawer();
			NavigationDrawerHelper.SetupNavigationDrawer(this, new StackLayout { Children = { buttons, PartialWebView } }, ActivityIndicator);
			// IsRunning is set once here; ShowLoading and HideLoading only toggle visibility
			// afterwards.
			ActivityIndicator.IsRunning = true;
			ShowLoading();
		}

		void SaveButton_Clicked(System.Object sender, System.EventArgs e)
		{
			ShowLoading();
			// Clicks the page's .btnSave elements through jQuery; the outcome comes back as a Post
			// message handled in HandleJSMessage.
			PartialWebView.Eval("$('.btnSave').trigger('click');");
		}

		/// <summary>
		/// Hides the view and asks the user what to do. Retry reloads it with the indicator shown;
		/// Go Back pops the current page without animation.
		/// </summary>
		public async void HandleWebViewError(string data)
		{
			PartialWebView.IsVisible = false;
			var retry = await DisplayAlert("Oops. Something went wrong!",
				"Make sure you have an internet connection. Click Retry to try again", "Retry", "Go Back");
			if (retry)
			{
				ShowLoading();
				PartialWebView.Reload();
			}
			else
			{
				await App.NavigationPage.Navigation.PopAsync(false);
			}
		}

		public void LoadingStart(string data)
		{
			ActivityIndicator.IsVisible = true;
		}

		public void HandleError(string errorMessage, string errorButtonText)
		{
			DisplayAlert("Oops. Something went wrong!", errorMessage, errorButtonText);
		}

		public void LoadingFinished(string data)
		{
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
		}

		/// <summary>
		/// Parses the message as a flat string-to-string JSON object; messages without a "type"
		/// key, or with any other type, are ignored. The indicator is hidden in a second
		/// main-thread call queued after the parsing one, so it is hidden for every message,
		/// including ones that fail to parse.
		/// </summary>
		public virtual void HandleJSMessage(string data)
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				// The parsing runs here, on the main thread, so a bad message is caught and logged
				// here too.
				try
				{
					data = APIHelper.SantizeJsonString(data);
					var values = JsonConvert.DeserializeObject<Dictionary<string, string>>(data);
					if (values.ContainsKey("type"))
					{
						if (values["type"] == "Post")
						{
							// A Post message must carry "status" when "type" is Post, or the
							// lookup throws and is logged below.
							if (values["status"] == "success")
							{
								// A successful save closes this page without animation.
								App.NavigationPage.Navigation.PopAsync(false);
							}
							else if (values["status"] == "failed")
							{
								var errorMessage = values["value"];
								HandleError(errorMessage, "Close");
							}
							else if (values["status"] == "invalid")
							{
								// An invalid form keeps the page open; only the indicator is
								// hidden.
								HideLoading();
							}
						}
						else if (values["type"] == "LoadComplete"){
							// Has the page's jsBridge set its bearer token before the view is
							// shown.
							PartialWebView.Eval("jsBridge.setBearerToken();");
							saveButton.IsVisible = true;
							deleteButton.IsVisible = true;
							editButton.IsVisible = true;
							buttonCreate.IsVisible = true;
							PartialWebView.IsVisible = true;
						}

					}
				}
				catch (Exception e)
				{
					Console.WriteLine("Error in HandleJSMessage" + e);
				}
			});

			Device.BeginInvokeOnMainThread(() =>
			{
				HideLoading();
			});
		}

		public void ShowLoading()
		{
			ActivityIndicator.IsVisible = true;
		}

		public void HideLoading()
		{
			ActivityIndicator.IsVisible = false;
		}
	}
}
