/*
 * Presses keys through the test Driver to check the menu: highlight movement and wrapping, the
 * new-game submenu and its Back item, the help screen, and Quit. The main menu's items are at
 * indices 0 to 2, with Quit last, and the submenu's items start at index 3.
 */
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Xonix.Tests
{
    public class MenuTests
    {
        [Fact]
        public void UpAndDownMoveTheHighlightOncePerPressAndWrap()
        {
            using var d = new Driver();
            Assert.Same(d.Menu, d.Game.ActiveComponent);
            // Up from index 0 wraps to the last item, 2.
            d.Press(Keys.Up);
            Assert.Equal(2, d.Menu.SelectedIndex);
            // Holding Down for ten frames moves only once, from 2 back round to 0.
            d.Hold(10, Keys.Down);
            Assert.Equal(0, d.Menu.SelectedIndex);
            d.Press(Keys.Down);
            Assert.Equal(1, d.Menu.SelectedIndex);
        }

        [Fact]
        public void NewGameShowsTheSubmenuAndBackReturns()
        {
            using var d = new Driver();
            d.Press(Keys.Enter);
            // The submenu starts at index 3, with its first item highlighted.
            Assert.Equal(3, d.Menu.SelectedIndex);
            Assert.Equal("1 player game", d.Menu.Items[d.Menu.ItemsRegionStart]);
            // Up from the submenu's first item wraps within the submenu to its last item, Back.
            d.Press(Keys.Up);
            Assert.Equal("Back ...", d.Menu.Items[d.Menu.SelectedIndex]);
            d.Press(Keys.Enter);
            Assert.Equal(0, d.Menu.ItemsRegionStart);
            Assert.Equal(0, d.Menu.SelectedIndex);
        }

        [Fact]
        public void HowToPlayShowsHelpUntilEnter()
        {
            using var d = new Driver();
            d.Press(Keys.Down);
            d.Press(Keys.Enter);
            d.Frames(5);
            Assert.False(d.Menu.Enabled);
            d.Press(Keys.Enter);
            Assert.True(d.Menu.Enabled);
            // The help screen returns with "How to play" still highlighted.
            Assert.Equal(1, d.Menu.SelectedIndex);
        }

        [Fact]
        public void QuitEndsTheGame()
        {
            using var d = new Driver();
            var exiting = false;
            d.Game.Exiting += (s, e) => exiting = true;
            // Up wraps to Quit at index 2, and Enter on it raises Exiting.
            d.Press(Keys.Up);
            d.Press(Keys.Enter);
            Assert.True(exiting);
        }
    }
}
