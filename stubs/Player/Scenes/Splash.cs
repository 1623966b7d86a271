// Stand-in for the Unity player and the Splash scene: the catalogue progress, the login page window, and the
// DontDestroy root built the first time.
using AssetsCore;
using UnityEngine;
using UnityEngine.UI;
using static Player.Build;

namespace Player
{
    public static class SplashScene
    {
        public static void Build()
        {
            MainCamera();
            Persistent.BuildOnce();
            GameObject canvas = Canvas("Canvas");
            // Before Splash: the window hides itself on waking, and Splash may open it while waking (catalogue loaded).
            LoginWindow(canvas);
            Splash splash = Ui<Splash>(canvas, "Splash");
            Set(splash, "_targetFPS", 30);
        }

        // The login page with the registration page beside it; a login that succeeds leaves the scene.
        private static void LoginWindow(GameObject canvas)
        {
            Window window = Win<Window>(canvas, "LoginPage", true);
            LoginPage login = Ui<LoginPage>(window.Actor, "Login");
            Btn(login.gameObject, "Enter", null, login.Enter);
            Btn(login.gameObject, "Restore", null, login.Restore);
            Btn(login.gameObject, "Guest", null, login.Guest);
            Btn(login.gameObject, "VK", null, login.VK);
            Btn(login.gameObject, "OK", null, login.OK);
            Btn(login.gameObject, "FB", null, login.FB);
            Field(login.Email);
            Field(login.Password, true);

            RegisterPage register = Ui<RegisterPage>(window.Actor, "Register");
            Btn(register.gameObject, "Next", null, register.Next);
            Btn(register.gameObject, "UserRule", null, register.UserRule);
            Field(register.Email);
            Field(register.Password, true);
            Field(register.Password2, true);
        }
    }
}
