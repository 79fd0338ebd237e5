/*
 * A timeline that runs a bound ICommand with CommandParameter when it completes, so a storyboard
 * can start view-model logic after its animations finish.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace CancelPlugin.App.Wpf.Helpers
{
    public class CommandAfterAnimationHelper : AnimationTimeline
    {
        public CommandAfterAnimationHelper()
        {
            Completed += (_, _) =>
            {
                // A null Command, or CanExecute returning false, skips execution without any
                // error.
                if (Command?.CanExecute(CommandParameter) == true)
                    Command.Execute(CommandParameter);
            };
        }
        
        public ICommand Command
        {
            get { return (ICommand) GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(CommandAfterAnimationHelper),
                new PropertyMetadata(null));

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }
        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object), typeof(CommandAfterAnimationHelper),
                new PropertyMetadata(null));

        public override Type TargetPropertyType => typeof(object);

        /// <summary>
        /// Clones are created through this method, so each one runs the constructor and gets its
        /// own Completed handler.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new CommandAfterAnimationHelper();
        }
    }
}
