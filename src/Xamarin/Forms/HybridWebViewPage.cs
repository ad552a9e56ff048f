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

		/// <summary>
		/// The native button clicks the form's own save button, and the reply comes back through
		/// HandleJSMessage.
		/// </summary>
		void SaveButton_Clicked(System.Object sender, System.EventArgs e)
		{
			ShowLoading();
			PartialWebView.Eval("$('.btnSave').trigger('click');");
		}

		/// <summary>
		/// The web view stays hidden until the user chooses Retry, which reloads it, or Go Back,
		/// which pops the page.
		/// </summary>
		public async void HandleWebViewError(string data)
		{
			PartialWebView.IsVisible = false;
			var retry = await DisplayAlert("Oops. Something went wrong!",
				"Make sure you have an internet connection. Click Retry to try again", "Retry", "Go Back");
			if (retry == true)
			{
				ShowLoading();
				PartialWebView.Reload();
			}
			else
			{
				await App.NavigationPage.Navigation.PopAsync(false);
			}		}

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
		/// Whatever the message, the spinner is hidden afterwards, because a second main-thread
		/// call is queued after the parsing call.
		/// </summary>
		public virtual void HandleJSMessage(string data)
		{
			try
			{
				// The parsing runs inside the queued delegate, so this catch only sees errors
				// raised while queuing, not bad JSON.
				Device.BeginInvokeOnMainThread(() =>
				{
					data = APIHelper.SantizeJsonString(data);
					var values = JsonConvert.DeserializeObject<Dictionary<string, string>>(data);
					if (values.ContainsKey("type"))
					{
						if (values["type"] == "Post")
						{
							// A Post message must carry "status" when "type" is Post, or the
							// lookup throws inside the delegate.
							if (values["status"] == "success")
							{
								App.NavigationPage.Navigation.PopAsync(false);
							}
							else if (values["status"] == "failed")
							{
								var errorMessage = values["value"];
								HandleError(errorMessage, "Close");
							}
							else if (values["status"] == "invalid")
							{
								HideLoading();
							}
						}
						else if (values["type"] == "LoadComplete"){
							PartialWebView.Eval("jsBridge.setBearerToken();");
							saveButton.IsVisible = true;
							deleteButton.IsVisible = true;
							editButton.IsVisible = true;
							buttonCreate.IsVisible = true;
							PartialWebView.IsVisible = true;
						}

					}
				});
			}

			catch (Exception e)
			{
				Console.WriteLine("Error in HandleJSMessage" + e);
			}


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
