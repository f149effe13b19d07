/*
 * Builds its view model from the static level, binds the page to it, and reloads tickets each time
 * the page appears.
 */
using BrisaZo.Models;
using BrisaZo.ViewModels.SpeedyPass;
using Xamarin.Forms;

namespace BrisaZo.Views.SpeedyPass
{
    public partial class SelectTicketsPage : ContentPage
    {
        SelectTicketsViewModel viewModel;

        /// <summary>
        /// Read only in the constructor, so assign it before creating the page.
        /// </summary>
        public static SpeedyPassLevel SpeedyPassLevel { get; set; }

        public SelectTicketsPage()
        {
            BindingContext = viewModel = new SelectTicketsViewModel(SpeedyPassLevel);

            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, so returning to the page reloads tickets.
            viewModel.LoadTicketsCommand.Execute(null);
        }
    }
}
