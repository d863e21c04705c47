using System;

namespace Core.Input
{
    public class ControllerChangedEventArgs : EventArgs
    {
        public ControllerChangedEventArgs(Controller controller, bool isConnected)
        {
            Controller = controller;
            IsConnected = isConnected;
        }

        public Controller Controller { get; }
        public bool IsConnected { get; }
    }
}
