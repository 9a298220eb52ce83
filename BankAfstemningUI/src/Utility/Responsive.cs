using System;
using System.Drawing;

namespace BankAfstemningUI.Utility
{
    /// <summary>
    /// Scaling of the layout to the screen: the factor is the screen's size against a 1920x1080 screen.
    /// </summary>
    public class Responsive
    {
        private const double DesignWidth = 1920;
        private const double DesignHeight = 1080;
        private readonly Rectangle _screenBounds;

        public Responsive(Rectangle screenBounds)
        {
            _screenBounds = screenBounds;
        }

        public double MultiplicationFactor { get; private set; } = 1;

        public void SetMultiplicationFactor()
        {
            MultiplicationFactor = Math.Min(_screenBounds.Width / DesignWidth, _screenBounds.Height / DesignHeight);
        }
    }
}
