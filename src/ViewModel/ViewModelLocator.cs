/*
 * The static constructor makes SimpleIoc the service locator and registers MainViewModel with it.
 * Main resolves the view model, and SimpleIoc returns the same instance on each call.
 */
using GalaSoft.MvvmLight.Ioc;
using CommonServiceLocator;

namespace ParaHelper.ViewModel
{
    public class ViewModelLocator
    {
        static ViewModelLocator()
        {
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);
            
            SimpleIoc.Default.Register<MainViewModel>();
        }

        public MainViewModel Main
        {
            get { return ServiceLocator.Current.GetInstance<MainViewModel>(); }
        }

        public static void Cleanup()
        {
            
        }
    }
}
