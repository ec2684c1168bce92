/*
 * An always-executable command that opens the page address held in the WhatsNewPageUrl app
 * setting, and skips the launch when that setting is absent or empty.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Dalnotix.Synchronization.Command
{
    public class OpenWhatsNewCommand:ICommand
    {
        public bool CanExecute( object parameter )
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute( object parameter )
        {
            string WhatsNewPageUrl = System.Configuration.ConfigurationManager.AppSettings[ "WhatsNewPageUrl" ];
            if ( !string.IsNullOrEmpty( WhatsNewPageUrl ) )
            {
                // Process.Start runs on a pool task that is not awaited, so Execute returns
                // without waiting for the launch.
                Task.Factory.StartNew( () => { return Process.Start( WhatsNewPageUrl ); } );
            }
        }
    }
}
