/*
 * Maps view model types to view types and builds views on demand. AddMapping records each pair
 * once, and GetView creates the mapped view, links it to the view model through a new shared
 * messenger, and sets the view model as the view's data context.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using CalsaLix.Common.Services;

namespace CalsaLix.Common.MVVM.Services
{
    [Export(typeof(IControlService))]
    public class ControlService : IControlService
    {
        public ControlService()
        {
            _registry = new Dictionary<Type, Type>();
        }

        public void AddMapping<TViewModel, TView>() where TViewModel : ViewModelBase where TView : UserControlWithMessenger
        {
            if(_registry.ContainsKey(typeof(TViewModel)))
            {
                throw new InvalidOperationException("ControlService: View model type {0} already has a mapping to {1}".FormatWith(typeof(TViewModel).Name, typeof(TView).Name));
            }

            _registry.Add(typeof(TViewModel), typeof(TView));
        }

        public UserControlWithMessenger GetView(ViewModelBase viewModel)
        {
            Type viewType;

            // The lookup uses the exact runtime type, so a subclass of a registered view model has
            // no view unless it is registered itself.
            if(_registry.TryGetValue(viewModel.GetType(), out viewType))
            {
                // Each call creates a new view and a new messenger, which becomes the private
                // channel between that view and the view model.
                Messenger messenger = new Messenger();
                // The view type needs a public parameterless constructor for
                // Activator.CreateInstance.
                UserControlWithMessenger view = Activator.CreateInstance(viewType) as UserControlWithMessenger;
                view.Messenger = messenger;
                viewModel.PrivateMessenger = messenger;
                view.DataContext = viewModel;

                // if view model isn't satisfied with imports, provide it with imports from the MAIN composition container
                if(!viewModel.ImportsSatisfied)
                {
                    Composition.Container.ComposeParts(viewModel);
                }

                return view;
            }

            throw new ArgumentException("ControlService: could not find registered view for view model of type " + viewModel.GetType(), nameof(viewModel));
        }

        private Dictionary<Type, Type> _registry;
    }
}
