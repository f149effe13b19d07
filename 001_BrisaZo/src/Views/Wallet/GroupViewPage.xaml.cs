using BrisaZo.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrisaZo.Views.Wallet
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GroupViewPage : BaseContentPage
    {
        /// <summary>
        /// Set before navigating here; the constructor shows this group.
        /// </summary>
        public static Group Group { get; set; }

        public GroupViewPage()
        {
            BindingContext = Group;
            InitializeComponent();
        }
    }
}
