namespace Game_implementation______
{
    [GameProgramAttribute]
    public class Game_implementation______
    {
        /// <summary>
        /// Empty placeholder method.
        /// </summary>
        public static void DoNothingSeven()
        {
        }

        /// <summary>
        /// Shows the menu in an 800x600 window; keys go to the KeyDown method of the screen shown,
        /// and the menu is redrawn after each so its highlight follows. Играть runs the game here,
        /// on this thread, and then gives the keys back to the menu.
        /// </summary>
        public static void Main()
        {
            GraphABC_implementation______.GraphABC_implementation______.InitModuleEntry();
            // Resized on the window's thread, once its message loop runs.
            GraphABC.GraphABC.MainForm().Invoke((System.Windows.Forms.MethodInvoker)delegate { GraphABC_implementation______.GraphABC_implementation______.ChangeFormClientSize(800, 600); });
            Menu_implementation______.Menu_implementation______.ResetActiveButton();
            Menu.Menu.DrawMenu();
            GraphABC.GraphABC.Redraw();
            GraphABC.GraphABC.OnKeyDown = KeyDown;
            while (true)
            {
                if (Menu.Menu.GameFlag)
                {
                    Game.Game.Play();
                    Menu.Menu.GameFlag = false;
                    GraphABC.GraphABC.OnKeyPress = null;
                    Menu_implementation______.Menu_implementation______.ResetActiveButton();
                    Menu.Menu.DrawMenu();
                    GraphABC.GraphABC.Redraw();
                    GraphABC.GraphABC.OnKeyDown = KeyDown;
                }
                PABCSystem.PABCSystem.Sleep(100);
            }
        }

        public static void KeyDown(int key)
        {
            switch (Menu.Menu.State)
            {
                case "Menu": Menu.Menu.KeyDownMenu(key); break;
                case "Rules": Menu.Menu.KeyDownRules(key); break;
                case "Score": Menu.Menu.KeyDownScore(key); break;
                case "Information": Menu.Menu.KeyDownInformation(key); break;
            }
            // Once Играть is chosen the menu gets no keys; the game takes them when it has started.
            if (Menu.Menu.GameFlag) GraphABC.GraphABC.OnKeyDown = null;
            if (Menu.Menu.State == "Menu") Menu.Menu.DrawMenu();
            GraphABC.GraphABC.Redraw();
        }
    }

    public class GameProgramAttribute : System.Attribute
    {
    }
}
