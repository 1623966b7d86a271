/*
 * Manages the client's connection to the game server with the SmartFox client, using a two-stage
 * login. Connect logs in to a central server with social, email or guest credentials and gets back
 * a WelcomeSession holding host, port and session. The client then disconnects on purpose,
 * connects to that host, sends a Greeting and, once authorized, joins the "lobby" room; only then
 * does IsLoggedIn become true. Update pumps SmartFox events and sends a KeepAlive every 10 seconds
 * while logged in. Extension responses are parsed into static state (rules, templates, wardrobe,
 * tables, player) and passed on through static Action fields and reactive properties. PlayerPrefs
 * keep the last login type, the email credentials and the guest session so that Login can repeat
 * them, while _reconnect and RestoreData drive reconnection after the connection is lost.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Thrift.Protocol;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Util;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

using AssetsCore;

using Odnoklassniki;

using com.calroRix.VkUnityPlugin;

public class Client : Singleton<Client>
{
    /// <summary>
    /// Connection states: None at Start and after Disconnect, Reconnect when a restore exists at
    /// Start, Login while Login() runs, Connected after simulator authorization, BadLogin after a
    /// simulator auth error, and CanLogin when Logout(true) runs from Connected.
    /// </summary>
    internal enum ClientStatus
    {
        None,
        Connected,
        Reconnect,
        Login,
        BadLogin,
        CanLogin,
    }

    /// <summary>
    /// Static and reactive, so every subscriber sees each state change; Logout and
    /// OnCentralConnection branch on its current value.
    /// </summary>
    internal static ReactiveProperty<ClientStatus> Status = new ReactiveProperty<ClientStatus>();

//** collected data **

    // список кодов ошибок для отображения в диалогах
    public List<MessageCode> ErrorCode;

    private const string Version = null;
    /// <summary>
    /// Zone sent with every LoginRequest, both to the central server and to the simulator.
    /// </summary>
    private const string ZoneName = "Main";
    /// <summary>
    /// The current connection. Connect and FirstDisconnect replace it with a new instance, and it
    /// is set to null on lost connection, on a failed central connection and in OnDestroy; Update,
    /// SendMessage and Leave do nothing while it is null.
    /// </summary>
    internal static SmartFox Smartfox;
    /// <summary>
    /// True after simulator authorization, or at Start when a restore exists. LostConnection uses
    /// it to choose between Reconnect and the login page, and it is sent as RestoreIfPossible in
    /// the Greeting.
    /// </summary>
    private static bool _reconnect;
    /// <summary>
    /// DateTime ticks of the next KeepAlive. It starts at 0, so the first Update after login sends
    /// one at once.
    /// </summary>
    private static long _keepAliveTime;
    /// <summary>
    /// Set once the lobby is joined. Reconnect then reuses _loginData instead of running the full
    /// Login() from PlayerPrefs.
    /// </summary>
    private static bool _firstLogin;
    /// <summary>
    /// Either a LoginInfo or a GuestLoginRequest. OnCentralConnection and AfterAuth check its
    /// runtime type to decide what to send and what to save.
    /// </summary>
    private static object _loginData;
    /// <summary>
    /// Last payload of the "Disposition" extension command, stored together with
    /// _isDispositionMissing being set to true.
    /// </summary>
    private static ISFSObject _dataDisposition;
    private bool _hasFocus;
    private float _timer;
    /// <summary>
    /// Pending 5-second timer that re-enables the component. It is disposed on every SetEnabled
    /// call, so only the latest timer can fire.
    /// </summary>
    private static IDisposable _enableHook;
    private bool _tokenSent;
    /// <summary>
    /// One-shot callback stored by Join; OnRoomJoin runs it and clears it on the next ROOM_JOIN
    /// event.
    /// </summary>
    private static System.Action _joinCallback;

    // получен сессии, код/версия сервера, язык клиента
    public static Net.Protocol.WelcomeSession Session { get; private set; }

    // правила
    public static Net.Protocol.Rules Rules { get; private set; }

    // информация о созданных игроках
    public static Net.Protocol.CreatePlayers CreatePlayers { get; private set; }

    // шаблоны основных действий, предметы гардероба, профиль игрока, сетевые сведения об игроке
    public static Net.Protocol.Templates Templates { get; private set; }

    // захардкоженный прелоадер с актуальным гардеробом
    private static bool _isDispositionMissing = false;
    /// <summary>
    /// Set from the "Wardrobe" response and cleared by Clean. AfterAuth leaves the Shop scene
    /// active only while this is non-null.
    /// </summary>
    public static Net.Protocol.Wardrobe Wardrobe { get; set; }

    // захардкоженный прелоадер
    public static List<Net.Protocol.TableInfo> TableInfos { get; private set; }

    // сведения для дневной рулетки
    public static Net.Protocol.ActiveHints ActiveHints { get; private set; }

    // данные пользователя
    public static Net.Protocol.UserId User { get; private set; }

// дефолтный язык
    public Net.Protocol.Language Language = Net.Protocol.Language.Russian;

    /// <summary>
    /// Own player record, set only by UpdatePlayer. IsNewbie, GetRequiedLevel and CheckMoney read
    /// Player.GameProfile, so they need it set first.
    /// </summary>
    public static Net.Protocol.Player Player { get; private set; }
    /// <summary>
    /// Set by Join, or by OnRoomJoin when it recognizes a game room; cleared by Leave, Logout and a
    /// room join error.
    /// </summary>
    public static Net.Protocol.TableInfo CurrentTable { get; internal set; }
    /// <summary>
    /// Parsed from the AdvancedResult of REQUEST_GET_LAST_STACK in OnSMFExtensionResponse.
    /// </summary>
    public static long LastStack { get; private set; }
    /// <summary>
    /// Follows CurrentTable; a new Rules message looks it up again by the table's RuleId and yields
    /// null when no rule matches.
    /// </summary>
    public static Net.Protocol.Rule CurrentRule { get; internal set; }

    /// <summary>
    /// Becomes true only in OnJoinedToLobbyRoom. Check waits on it and Update sends keep-alives
    /// only while it is set.
    /// </summary>
    public static bool IsLoggedIn { get; private set; } // есть текущее подключение к "центру или игре"
    public static bool IsConfirmed { get; private set; } // поставлен статус email
    public static bool IsEmailReg { get; private set; } // зарегистрирован как email
    /// <summary>
    /// When true, Logout from Connected skips loading the Splash scene once and then resets the
    /// flag.
    /// </summary>
    public static bool IsUpgrade { get; set; }

    /// <summary>
    /// Set in OnCentralAutorization when the "Client.Guest" pref exists; Connect and a successful
    /// Upgrade reset it.
    /// </summary>
    internal static bool Guest { get; private set; } // гостевой доступ

    // - новичок = гость или уровень игрока ниже определённого
    internal static bool IsNewbie { get { return Guest || Player.GameProfile.Level <= GameFactory.NewbieLevel; } }

    /// <summary>
    /// Reading the payload marks it consumed by clearing the missing flag; later calls return the
    /// same object until a new "Disposition" arrives.
    /// </summary>
    public static ISFSObject GetDataDisposition()
    {
        _isDispositionMissing = false;
        return _dataDisposition;
    }

    public static bool IsDispositionMissing()
    {
        return _isDispositionMissing;
    }

    public static void SetDispositionMissing(bool isMissing)
    {
        _isDispositionMissing = isMissing;
    }

    /// <summary>
    /// Reset to Unknown on every Connect and filled later by the social API callbacks. It may
    /// arrive after the connection is made, or not at all if the request fails.
    /// </summary>
    internal static MGenderType SocialGender { get; private set; }

//** request to server **

    // запрос подключения к центру
    internal void Login()
    {
        Debug.Log("Client:Login...");

        // Set before choosing a login path. If the central connection fails in this state,
        // OnCentralConnection shows a bad-connection message instead of retrying.
        Status.Value = ClientStatus.Login;

// работает только если имеет сессию в сохранениях
        // если игрок пришел как гость, то будем переподключаться с той же сессией с которой он подключился
        if (PlayerPrefs.HasKey("Client.Guest"))
        {
            // "temp" is written by GuestLogin and replaced with the real session in
            // OnCentralAutorization. If it is still "temp", that step never happened, so the key
            // is dropped and GuestLogin starts with no session (GuestLogin writes "temp" again).
            var oldSessionPrefs = PlayerPrefs.GetString("Client.Guest");
            if (oldSessionPrefs == "temp")
            {
                oldSessionPrefs = null;
                PlayerPrefs.DeleteKey("Client.Guest");
            }
            GuestLogin(oldSessionPrefs);
        }
        // игрок ранее в случае успешного подключения получал тип подключения=доступа к игре
        // если подключения не было то по сути данных нет и выходим
        else if (PlayerPrefs.HasKey("Client.LoginType"))
        {
            // The type is written by AfterAuth or Upgrade. A stored value not listed here makes
            // Login do nothing further.
            switch ((Net.Protocol.LoginType)PlayerPrefs.GetInt("Client.LoginType"))
            {
            case Net.Protocol.LoginType.VK:
                VKLogin();
                break;

            case Net.Protocol.LoginType.OK:
                OKLogin();
                break;

            case Net.Protocol.LoginType.FB:
                FBLogin();
                break;

            case Net.Protocol.LoginType.EMAIL:
                var email = PlayerPrefs.GetString("Client.Email");
                var password = PlayerPrefs.GetString("Client.Password");

                // With no saved email, nothing is sent and Status stays at Login.
                if (!string.IsNullOrEmpty(email))
                    Login(email, password);
                break;
            }
        }
    }

//** events **

    // инициализация, попытка переподключения
    private void Start()
    {
        // Starts at None and becomes Reconnect only when RestoreData holds a restore; _reconnect
        // copies the same flag so the first Greeting asks the server to restore.
        Status.Value = ClientStatus.None;

        if (RestoreData.HasRestore)
        {
            Status.Value = ClientStatus.Reconnect;
        }

        _reconnect = RestoreData.HasRestore;

// события   
        // Init AppsFlyer
        AppsFlyer.setAppsFlyerKey(BuildSystem.BuildConfigUtil.Global("AppsFlyer.Key", string.Empty));
        AppsFlyer.setAppID("YOUR_APP_ID");
        AppsFlyer.setGCMProjectNumber(BuildSystem.BuildConfigUtil.Global("GCM_ProjectNumber", string.Empty));

        // Init Facebook
        if (IsTestBuild)
        {
            // Test builds start Facebook with an app id read from the build config.
            Facebook.Unity.FB.Init(BuildSystem.BuildConfigUtil.Global(
                "Client.FB.TestAppId", string.Empty), true, true, true, false, true, null, "en_US", null, null);
        } 
        else 
        {
            Facebook.Unity.FB.Init();
        }
            
        // Init Odnoklassniki
        OK.Init(null);

        // Init GPS
        GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder()
            .RequireGooglePlus()
            .Build();
        // Play Games is configured, gets debug logging in development builds, and is then
        // activated as the Social platform.
        GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
        // recommended for debugging:
        if (BuildSystem.BuildConfigUtil.DevelopmentBuild)
            GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
        GooglePlayGames.PlayGamesPlatform.Activate();

        // Init GameCenter if used on device
        if (PlayerPrefs.HasKey("GameCenter"))
        {
            // Game Center authentication is tried only after an earlier success has saved the
            // "GameCenter" flag.
            ConnectToGameCenter();
        }

        // подключения ещё нет: Check ждёт входа в лобби
        IsLoggedIn = false;
        // No connection exists yet, so Check callers wait until the lobby is joined.
        _isDispositionMissing = false;
    }

// запрос подключения из любого места, вызывает коллбэк после подключения к игре либо сразу
    public static void Check(System.Action callback)
    {
        // Runs the callback at once when logged in. Otherwise DoCheck polls every 0.1 s and the
        // callback runs once after login; with no timeout, it never runs if login never completes.
        if (IsLoggedIn)
        {
            callback();
            return;
        }

        Observable
            .FromCoroutine(DoCheck)
            .Subscribe(n => callback());
    }

// обработка реквест-ответ по requestCode : при ошибке ResultCode
    public static void CheckFailResult(int requestCode, System.Action<int> callback)
    {
        // The callback runs only for codes other than RESULT_OK, but the handler still
        // unsubscribes on the first matching result either way.
        CheckResult(requestCode, x => {
            if (x != Net.Protocol.SystemConstants.RESULT_OK) callback(x);
        });
    }

// обработка реквест-ответ по requestCode : при успехе true
    public static void CheckOkResult(int requestCode, System.Action<bool> callback)
    {
        // Maps the result code to a bool: true only for RESULT_OK.
        CheckResult(requestCode, x => callback(x == Net.Protocol.SystemConstants.RESULT_OK));
    }

// обработка реквест-ответ по requestCode : ResultCode
    public static void CheckResult(int requestCode, System.Action<int> callback)
    {
        // handler is declared as null first so the lambda can refer to itself and unsubscribe.
        // Each call handles exactly one Result with a matching RequestCode; several calls pending
        // for the same code all fire on that one result.
        System.Action<Net.Protocol.Result> handler = null;
        handler = (Net.Protocol.Result n) => {
                if (n.RequestCode == requestCode)
                {
                    callback(n.ResultCode);
                    OnResult -= handler;
                }
            };

        OnResult += handler;
    }

    /// <summary>
    /// Same one-shot pattern as CheckResult, but listening on OnAdvancedResult.
    /// </summary>
    public static void CheckAdvanceResult(int requestCode, System.Action<int> callback)
    {
        System.Action<Net.Protocol.AdvancedResult> handler = null;
        handler = (Net.Protocol.AdvancedResult n) => {
            if (n.RequestCode == requestCode)
            {
                callback(n.ResultCode);
                OnAdvancedResult -= handler;
            }
        };

        OnAdvancedResult += handler;
    }

//** internal requests to client **

// ждем коннекта
    private static IEnumerator DoCheck()
    {
        // Polls ten times a second until OnJoinedToLobbyRoom sets IsLoggedIn.
        while (!IsLoggedIn)
            yield return new WaitForSeconds(0.1f);
    }

// коннект к GameCenter
    public static void ConnectToGameCenter()
    {
        // Authentication result arrives asynchronously in OnSocialAuthentication.
        Social.localUser.Authenticate(OnSocialAuthentication);
    }

// коллбэк
    static void OnSocialAuthentication(bool success)
    {
        // Only success saves the flag, so Start retries Game Center on later launches only after a
        // success.
        if (success)
        {
            // сохраняем флаг
            PlayerPrefs.SetInt("GameCenter", 1);
        }
    }

//** server connection **

// подключение к центру
    public static void Connect(object login)
    {
        // Reset on every attempt; Guest becomes true again only in OnCentralAutorization when the
        // guest pref is present.
        SocialGender = MGenderType.Unknown;
        Guest = false;

// не запоминаем гостя
        if (login is Net.Protocol.LoginInfo)
            PlayerPrefs.DeleteKey("Client.Guest");

        // IsTestBuild (PlayerPrefs "srvTest") picks the default host. The build-config flag
        // poker.testBuild overrides it with a configured host, and the port comes from the config
        // with 9933 as the default.
        string host = IsTestBuild ? "test-gs1.poker.example" : "prod-gs1.poker.example";
        int port = BuildSystem.BuildConfigUtil.GetInt("poker.port", 9933);
        if (BuildSystem.BuildConfigUtil.GetBool("poker.testBuild", false))
        {
            host = BuildSystem.BuildConfigUtil.Get("poker.testServerHost", "192.168.2.247");
        }

        // Hands off to the instance method, which owns the SmartFox listeners.
        Instance.Connect(host, port, login);
    }

    // _login - либо LoginInfo, либо тестово GuestLoginRequest
    internal void Connect(string address, int port, object login)
    {
        // Kept for OnCentralConnection, AfterAuth and for reconnecting with the same credentials.
        _loginData = login;

        // A new client for each attempt; only the central-stage listeners are attached to it.
        Smartfox = new SmartFox();
        Smartfox.UseBlueBox = false;

        // эти два стреляют с разницей в ~4 сек только если дисконект без закрытия сокетов
        Smartfox.AddEventListener(SFSEvent.CONNECTION_LOST, LostConnection);
        // Both events go to the same handler, so a lost socket is treated like a dropped
        // connection.
        Smartfox.AddEventListener(SFSEvent.SOCKET_ERROR, LostConnection);

        Smartfox.AddEventListener(SFSEvent.CONNECTION, OnCentralConnection);
        Smartfox.AddEventListener(SFSEvent.LOGIN, OnCentralAutorization);
        Smartfox.AddEventListener(SFSEvent.LOGIN_ERROR, OnCentralAutorizationError);

        try
        {
            Util.Log("connect to central : " + address);
            // The connect result arrives later as a CONNECTION event, dispatched by ProcessEvents
            // in Update; DoLogin only switches the UI to its loading state.
            Smartfox.Connect(address, port);
            DoLogin();
        }
        catch (Exception ex)
        {
            // Synchronous connect failures are shown on the login page with the exception message.
            Util.LogError("connection exception : {0}", ex.Message);
            AssetsCore.MessageSystem.Send("LoginPage", ex.Message);
        }
    }

    public static void SetEnabled(bool e = true)
    {
        // Disabling stops Update, which pauses ProcessEvents and keep-alives. A 5-second timer
        // turns the component back on, and any call cancels the previous timer, so
        // SetEnabled(true) also removes a pending one.
        if (Instance)
        {
            Instance.enabled = e;
            if (_enableHook != null)
                _enableHook.Dispose();

            if (!e)
                _enableHook = Observable
                    .Start(() => {}, TimeSpan.FromSeconds(5))
                    .ObserveOnMainThread()
                    .Subscribe(_ => {
                        SetEnabled(true);
                    });
        }
    }

    void Update()
    {
        if (!enabled || Smartfox == null)
            return;

        // SmartFox events are dispatched only here, on the main thread, and only while the
        // component is enabled.
        Smartfox.ProcessEvents();

        if (IsLoggedIn)
        {
            // 10 seconds is 100,000,000 ticks; for example, a KeepAlive sent at tick T schedules
            // the next for T + 100,000,000.
            if (_keepAliveTime < DateTime.Now.Ticks)
            {
                _keepAliveTime = DateTime.Now.Ticks + TimeSpan.FromSeconds(10).Ticks;
                Send(new Net.Protocol.KeepAlive());
            }
        }
    }

    void OnDestroy()
    {
        if (Smartfox == null)
            return;

        // Connected clients are disconnected and their socket killed before the reference is
        // dropped.
        if (Smartfox.IsConnected)
        {
            Smartfox.Disconnect();
            Smartfox.KillConnection();
        }
        Smartfox = null;
    }
        
    public static void Send<T>(T msg) where T : TBase
    {
        // The Thrift message is serialized into an SFSObject by Util.WriteTo and then sent as an
        // extension request.
        var sfsObject = new SFSObject();
        Util.WriteTo<T>(sfsObject, msg);
        SendMessage(sfsObject);
    }

    public static void SendMessage(ISFSObject msg)
    {
        // With no connection the message is dropped without notice.
        if (Smartfox == null)
            return;

        // The extension command name is read from the object's "t" string field.
        Smartfox.Send(new ExtensionRequest(msg.GetUtfString("t"), msg));
    }

    internal static void Logout(bool canLogin = false)
    {
        // Nothing happens if the singleton does not exist.
        if (!Instance)
            return;
        
        Debug.Log("Logout");

        // Saved credentials and restore data are wiped only from BadLogin or Connected; a logout
        // during Login or Reconnect keeps them.
        if (Status.Value == ClientStatus.BadLogin || Status.Value == ClientStatus.Connected)
        {
            PlayerPrefs.DeleteKey("Client.LoginType");
            PlayerPrefs.DeleteKey("Client.Email");
            PlayerPrefs.DeleteKey("Client.Password");
            PlayerPrefs.DeleteKey("Client.Guest");
            RestoreData.Clean();
        }

        IsEmailReg = false;
        IsLoggedIn = false;
        _reconnect = false;
        _firstLogin = false;

        CurrentTable = null;
        // Listeners are removed before Disconnect, so the resulting CONNECTION_LOST does not reach
        // LostConnection and trigger a reconnect.
        if (Smartfox != null)
            Smartfox.RemoveAllEventListeners();

        // Captured first because Disconnect resets Status to None.
        var status = Status.Value;

        Disconnect();

        // Only a logout from a live connection changes the scene: Splash loads unless IsUpgrade is
        // set, and IsUpgrade is cleared afterwards.
        if (status == ClientStatus.Connected)
        {
            if (canLogin)
                Status.Value = ClientStatus.CanLogin;

            if (!IsUpgrade)
                SceneManager.Load("Splash", true);

            IsUpgrade = false;
        }
    }

    public static void Disconnect()
    {
        Util.Log("Disconnect");

        // Status goes to None even when there is no client to disconnect.
        Status.Value = ClientStatus.None;

        if (Smartfox != null)
            Smartfox.Disconnect();

    }

// был режим сервера
    internal static bool IsTestBuild { get { return PlayerPrefs.GetInt("srvTest") == 1; } }

    private static string RESET_URL = "http://poker.example/apache/vk_main/reg.php?action=request_pass_change&email=";
    private static string RESET_TEST_URL = "http://test.poker.example/apache/vk_main/reg.php?action=request_pass_change&email=";
    public static void ResetPassword(string email)
    {
        // A null email becomes empty and the address is URL-escaped; the response is only logged.
        var url = IsTestBuild ? RESET_TEST_URL : RESET_URL;
        url += UnityEngine.WWW.EscapeURL(email ?? string.Empty);
        ObservableWWW.Get(url).Subscribe(n => {
            Util.Log(n);
        });
    }

    private static string REGISTER_URL = "http://poker.example/apache/vk_main/register.php?action=register_user&email={0}&p_hash={1}&marketing_id={2}&user_key=YOUR_USER_KEY";
    private static string REGISTER_TEST_URL = "http://test.poker.example/apache/vk_main/register.php?action=register_user&email={0}&p_hash={1}&marketing_id={2}&user_key=YOUR_USER_KEY";
    public static void Register(string email, string password, System.Action<string> callback)
    {
        // Email and password are URL-escaped into the query, and the marketing id is 0.
        var url = IsTestBuild ? REGISTER_TEST_URL : REGISTER_URL;
        url = string.Format(url, UnityEngine.WWW.EscapeURL(email), UnityEngine.WWW.EscapeURL(password), 0);

        var form = new WWWForm();
        form.AddField("lang", "en");
        // On an HTTP error the callback gets the raw error message, or "error" when the exception
        // is of another type.
        ObservableWWW.PostWWW(url, form).DoOnError(e => {
            var www = e as UniRx.WWWErrorException;
            callback(www != null ? www.RawErrorMessage : "error");
        }).Subscribe(n => {
            // A null result means success; a body containing "error" is passed to the callback as
            // the failure text.
            var res = !string.IsNullOrEmpty(n.text) && n.text.Contains("error") ? n.text : null;
            callback(res);            
        });
    }

    public static void Login(string email, string password)
    {
        // Email credentials travel as ExternalUserId and Password; OnCentralConnection also uses
        // them as the SmartFox user name and password.
        var loginInfo = new Net.Protocol.LoginInfo
        {
            Standalone = true,
            ExternalUserId = email,
            Password = password,
            Type = Net.Protocol.LoginType.EMAIL
        };

        // Stays true until AfterAuth or Logout resets it.
        IsEmailReg = true;
        Connect(loginInfo);
    }

    public static void Upgrade(Net.Protocol.UpgradeAccount command, System.Action<int> callback)
    {
        // The result handler is registered before anything is sent, so the reply cannot be missed.
        // On RESULT_OK the guest state is dropped and the new login type is saved for the next
        // Login; the callback receives the code in every case.
        CheckResult(Net.Protocol.SystemConstants.REQUEST_UPGRADE_ACCOUNT, code => {
            if (code == Net.Protocol.SystemConstants.RESULT_OK) {
                Client.Guest = false;
                PlayerPrefs.DeleteKey("Client.Guest");
                PlayerPrefs.SetInt("Client.LoginType", (int)command.LoginType);
                if (command.LoginType == Net.Protocol.LoginType.EMAIL)
                {
                    PlayerPrefs.SetString("Client.Email", command.Email);
                    PlayerPrefs.SetString("Client.Password", command.Password);
                }
            }
            callback(code);
        });
        // Each social type fills in the provider's user id and access token, logging in to the
        // provider first when needed.
        switch (command.LoginType)
        {
            case Net.Protocol.LoginType.VK:
                var vk = VkApi.VkApiInstance;
                if (vk.IsUserLoggedIn)
                {
                    command.ExternalUserId = VkApi.CurrentToken.user_id;
                    command.AccessToken = VkApi.CurrentToken.access_token;

                    Send(command);
                }
                else
                {
                    // Declared as null first so the handler can unsubscribe itself and send the
                    // command only once.
                    System.Action onVkLogin = null;
                    onVkLogin = () => {
                        vk.LoggedIn -= onVkLogin;
                        command.ExternalUserId = VkApi.CurrentToken.user_id;
                        command.AccessToken = VkApi.CurrentToken.access_token;
                        Send(command);
                    };

                    vk.LoggedIn += onVkLogin;
                    vk.Login();
                }
                break;
           
            case Net.Protocol.LoginType.OK:
                System.Action doUpgrade = () => {
                    OK.GetCurrentUser(currentUser => {
                        command.ExternalUserId = currentUser.uid;
                        command.AccessToken = OK.AccessToken;
                        Send(command);
                    }, Odnoklassniki.OKUserInfo.Field.uid);
                };

                // OK.Auth's result is not checked; doUpgrade runs after it in any case.
                if (OK.IsLoggedIn)
                    doUpgrade();
                else
                    OK.Auth(x => doUpgrade());
                break;

            case Net.Protocol.LoginType.FB:
                System.Action doUpgradeFB = () => {
                    var token = Facebook.Unity.AccessToken.CurrentAccessToken;
                    command.ExternalUserId = token.UserId;
                    command.AccessToken = token.TokenString;
                    Send(command);       
                };

                // The login callback's result is not checked; doUpgradeFB reads whatever token is
                // current at that point.
                if (Facebook.Unity.FB.IsLoggedIn)
                    doUpgradeFB();
                else
                    Facebook.Unity.FB.LogInWithReadPermissions(new List<string>() {"public_profile"}, n => doUpgradeFB());
                break;

            // The email command already carries its own credentials, so it is sent as is.
            case Net.Protocol.LoginType.EMAIL:
                Send(command);
                break;
        }
    }

    public static void OKLogin()
    {
        // Logs in to Odnoklassniki first when needed, then builds the login in DoOKLogin.
        if (OK.IsLoggedIn)
            DoOKLogin();
        else
            OK.Auth(n => DoOKLogin());
    }

    public static void FBLogin()
    {
        List<string> permissions = new List<string>();
        permissions.Add("public_profile");

        // Asks only for public_profile before DoFBLogin reads the current token.
        if (!Facebook.Unity.FB.IsLoggedIn)
            Facebook.Unity.FB.LogInWithReadPermissions(permissions, n => DoFBLogin());
        else
            DoFBLogin();
    }

    private static void DoFBLogin()
    {
        // Uses the SDK's current token for the user id and access token.
        var info = Facebook.Unity.AccessToken.CurrentAccessToken;

        Net.Protocol.LoginInfo loginInfo = new Net.Protocol.LoginInfo
        {
            ExternalUserId = info.UserId,
            AccessToken = info.TokenString,
            Type = Net.Protocol.LoginType.FB
        };

        // The gender request runs alongside Connect and may finish later.
        InitUserDataFB();
        Connect(loginInfo);
    }

    static void InitUserDataFB()
    {
        // Runs only when logged in; a successful reply's "gender" entry is parsed into
        // SocialGender.
        if (Facebook.Unity.FB.IsLoggedIn)
            Facebook.Unity.FB.API("/me?fields=gender", Facebook.Unity.HttpMethod.GET, r => {
                if (r.Error == null)
                    SocialGender = EnumHelper.ParseGender(r.ResultDictionary["gender"].ToString());
            });
    }

    public static void OpenUrl(string url)
    {
        Application.OpenURL(url);
    }

    public static void VKLogin()
    {
        var vk = VkApi.VkApiInstance;

        if (vk.IsUserLoggedIn)
            DoVKLogin();
        else
        {
            // DoVKLogin unsubscribes itself, so repeated calls do not stack handlers.
            vk.LoggedIn += DoVKLogin;
            vk.Login();
        }
    }

    private static void DoVKLogin()
    {
        // Removing the handler first makes this run once per login event, whether called directly
        // or from LoggedIn.
        VkApi.VkApiInstance.LoggedIn -= DoVKLogin;

        Net.Protocol.LoginInfo loginInfo = new Net.Protocol.LoginInfo
        {
            ExternalUserId = VkApi.CurrentToken.user_id,
            AccessToken = VkApi.CurrentToken.access_token,
            Type = Net.Protocol.LoginType.VK,
            Standalone = true
        };

        // A users.get request for the gender; Connect below does not wait for it.
        VKRequest req = new VKRequest();
        req.url = "users.get?user_ids=" + VkApi.CurrentToken.user_id;
        req.CallBackFunction = OnGotUserInfo;
        VkApi.VkApiInstance.Call(req);

        Connect(loginInfo);
    }

    static void OnGotUserInfo(VKRequest r)
    {
        if (r.error != null)
        {
            Debug.Log("VK GET GENDER ERROR");
            return;
        }

        // The reply's "response" entry is a list, and only its first user is read.
        var dict = MiniJSON.Json.Deserialize(r.response) as Dictionary<string, object>;
        var response = (List<object>)dict["response"];
        VKUser user = VKUser.Deserialize(response[0]);

        // 0, 1 and 2 map to Unknown, Female and Male; any other value leaves SocialGender
        // unchanged.
        switch (user.sex)
        {
        case 0:
            SocialGender = MGenderType.Unknown;
            break;

        case 1:
            SocialGender = MGenderType.Female;
            break;

        case 2:
            SocialGender = MGenderType.Male;
            break;
        }
    }

    public static void GuestLogin(string session = null)
    {
        Debug.Log("GuestLogin session = " + session);

        // An empty session is sent when no earlier guest session exists.
        if (session == null)
            session = string.Empty;

        var gl = new Net.Protocol.GuestLoginRequest
        {
            Session = session,
            UserToken = BuildSystem.BuildConfigUtil.DevelopmentBuild ? string.Empty : SystemInfo.deviceUniqueIdentifier,
            MarketingId = string.Empty
        };

        // Tokens longer than 32 characters are cut, so a 40-character id keeps its first 32.
        if (gl.UserToken.Length > 32)
        {
            Debug.Log("UserToken length = " + gl.UserToken.Length);
            gl.UserToken = gl.UserToken.Substring(0, 32);
        }

        // Marks a guest login in progress; because the key exists, OnCentralAutorization sets
        // Guest and stores the real session under it.
        PlayerPrefs.SetString("Client.Guest", "temp");
        Connect(gl);
    }

    static void DoOKLogin()
    {
        Debug.Log("DOOKLogin");

        // The first call fetches only the uid for the login; the second, nested call fetches the
        // gender and may finish after Connect.
        OK.GetCurrentUser(currentUser => {

            Net.Protocol.LoginInfo loginInfo = new Net.Protocol.LoginInfo()
            {
                ExternalUserId = currentUser.uid,
                AccessToken = OK.AccessToken,
                Type = Net.Protocol.LoginType.OK,
                Standalone = true
            };

            OK.GetCurrentUser(r => {
                SocialGender = EnumHelper.ParseGender(r.gender);
            });

            Connect(loginInfo);

        }, Odnoklassniki.OKUserInfo.Field.uid);
    }

    void DoLogin()
    {
        Debug.Log("DOLOGIN");
        // UI messages only: close the login and upgrade pages and show the loader.
        AssetsCore.MessageSystem.Send("LPClose", null);
        AssetsCore.MessageSystem.Send("Loader", "Mobile.LoginPage.Logging");
        AssetsCore.MessageSystem.Send("UpgradePageClose", null);
    }

    void OnApplicationFocus(bool hasFocus)
    {
        _hasFocus = hasFocus;
        _timer = 0f;
    }

    private ISFSObject CreateGreetingSFSObject(string session, string version, bool restoreIfPossible, Net.Protocol.Language language)
    {
        // Becomes the LoginRequest parameters of the simulator stage; OnSimulatorConnection passes
        // null as the version.
        var gr = new Net.Protocol.Greeting
        {
            Session = session,
            Version = version,
            RestoreIfPossible = restoreIfPossible,
            Language = language
        };

        SFSObject result = new SFSObject();
        Util.WriteTo(result, gr);
        return result;
    }

    void LostConnection(BaseEvent ev)
    {
        Util.LogError("Lost connection");

        // Connection state is reset and Smartfox is set to null so Update stops pumping; Clean
        // drops cached server data and zeroes the currencies.
        IsLoggedIn = false;
        IsUpgrade = false;
        Smartfox = null;
        Clean();

        // Invoke finds Reconnect by name after 1 s, so renaming that method breaks reconnection
        // without a compile error.
        if (_reconnect)
            Invoke("Reconnect", 1);
        else
            AssetsCore.MessageSystem.Send("LoginPage", null);
    }

    void Clean()
    {
        // Server-supplied data is cleared so that it is reloaded after the next login.
        TableInfos = null;
        Rules = null;
        CreatePlayers = null;
        Templates = null;
        Wardrobe = null;
        ActiveHints = null;

        Vip.Value = false;
        Gold.Value = 0;
        Chips.Value = 0;
        Tickets.Value = 0;
    }

    void Reconnect()
    {
        // Skipped when reconnecting is off or the lobby is already joined again.
        if (!_reconnect || IsLoggedIn)
            return;

        Util.Log("Reconnected...");

        // Once the lobby has been reached, OnReconnect fires and the same _loginData is reused;
        // otherwise Login() starts over from saved PlayerPrefs.
        System.Action reconnect = () => {
            if (_firstLogin)
            {
                OnReconnect();
                Connect(_loginData);
                LoaderPage.Open("Mobile.Client.Reconnecting");
            }
            else
            {
                WaitingForServerDialog.Show();
                Login();
            }
        };
        // The action is passed as both of the dialog's callback arguments, so reconnection starts
        // from the dialog rather than at once.
        InfoDialog.ShowEx("Mobile.Client.Reconnect", InfoDialog.EIcon.WARNING, null, reconnect, reconnect);
    }

    void OnCentralConnection(BaseEvent ev)
    {
        // success is false when the socket could not be opened; the client is then set to null.
        bool success = (bool)ev.Params["success"];

        if (!success)
        {
            Util.PrintEventError("OnCentralConnection' connection fail:", ev);
            Smartfox = null;

            // Retries when reconnecting is on; during Login() it reports a bad connection; in any
            // other state it turns on reconnecting and retries.
            if (_reconnect)
                Reconnect();
            else 
            if (Status.Value == ClientStatus.Login)
                AssetsCore.MessageSystem.Send("LoginPage", "Mobile.Client.BadConnection");
            else
            {
                _reconnect = true;
                Reconnect();
            }
            return;
        }

        Util.Log("OnCentralConnection: " + _loginData);

        // Email and social logins send their id and password as the SmartFox credentials together
        // with the serialized LoginInfo; guests send empty credentials and the serialized
        // GuestLoginRequest.
        if (_loginData is Net.Protocol.LoginInfo)
        {
            var login = (Net.Protocol.LoginInfo)_loginData;
            var sfsObject = new SFSObject();
            Util.WriteTo(sfsObject, login);

            var loginRequest = new LoginRequest(
                login.ExternalUserId,
                login.Password,
                ZoneName,
                sfsObject
            );
        
            Smartfox.Send(loginRequest);
        }

        if (_loginData is Net.Protocol.GuestLoginRequest)
        {
            var sfsObject = new SFSObject();
            Util.WriteTo(sfsObject, (Net.Protocol.GuestLoginRequest)_loginData);

            var loginRequest = new LoginRequest(
                string.Empty,
                string.Empty,
                ZoneName,
                sfsObject
            );
            
            Smartfox.Send(loginRequest);
        }
    }

    void OnCentralAutorization(BaseEvent ev)
    {
        // The central server answers with a WelcomeSession naming the simulator's host, port and
        // session.
        var data = (ISFSObject)ev.Params["data"];
        Session = Util.ReadFrom<Net.Protocol.WelcomeSession>(data);

        // The "temp" guest marker is replaced with the real session, so the next Login reuses it.
        if (PlayerPrefs.HasKey("Client.Guest"))
        {
            PlayerPrefs.SetString("Client.Guest", Session.Session);
            Guest = true;
        }

        // The CONNECTION_LOST handler is swapped so that the planned Disconnect below opens the
        // simulator connection in FirstDisconnect rather than going to LostConnection.
        Smartfox.RemoveEventListener(SFSEvent.CONNECTION_LOST, LostConnection);
        Smartfox.AddEventListener(SFSEvent.CONNECTION_LOST, FirstDisconnect);

        Util.Log("server send WelcomeSession : {0},{1},{2}", Session.Host, Session.Port, Session.Session); 
        Smartfox.Disconnect();
    }

    void OnCentralAutorizationError(BaseEvent ev)
    {
        Util.PrintEventError("error central auth , id : " + _loginData, ev);
        // The code is looked up in ErrorCode; msg stays null when the list has no match.
        var errorCode = int.Parse(ev.Params["errorCode"].ToString());
        var msg = ErrorCode.Find(it => it.Id == errorCode);

        // Email logins show the message on the login page and loader; other types return to Splash
        // with UpgradePage.canLogin set to false.
        if (_loginData is Net.Protocol.LoginInfo && ((Net.Protocol.LoginInfo)_loginData).Type == Net.Protocol.LoginType.EMAIL)
        {
            MessageSystemHelper.Send(gameObject, "LoginPage", msg != null ? msg.Message : null);
            MessageSystemHelper.Send(gameObject, "Loader", msg != null ? msg.Message : null);  
        }
        else
        {
            UpgradePage.canLogin = false;
            SceneManager.Load("Splash", true);
        }
    }

    void FirstDisconnect(BaseEvent ev)
    {
        // A second client for the simulator stage, replacing the central one.
        Smartfox = new SmartFox();
        Smartfox.UseBlueBox = false;

        Smartfox.AddEventListener(SFSEvent.CONNECTION_LOST, LostConnection);
        Smartfox.AddEventListener(SFSEvent.SOCKET_ERROR, LostConnection);

        Smartfox.AddEventListener(SFSEvent.CONNECTION, OnSimulatorConnection);
        Smartfox.AddEventListener(SFSEvent.LOGIN, OnSimulatorAuthorization);
        Smartfox.AddEventListener(SFSEvent.LOGIN_ERROR, OnSimulatorAuthorizationError);
        try
        {
            Util.Log("connect to simulator : " + Session.Host);
            // The build-config test host overrides Session.Host, but the port always comes from
            // the session.
            if (BuildSystem.BuildConfigUtil.GetBool("poker.testBuild", false))
            {
                string host = BuildSystem.BuildConfigUtil.Get("poker.testServerHost", "192.168.2.247" );
                Smartfox.Connect(host, Session.Port);
            } 
            else
            {
                Smartfox.Connect(Session.Host, Session.Port);
            }
        }
        catch (Exception ex)
        {
            // Failures are only logged here; there is no retry.
            Util.LogError("simuator connection exception : {0} , {1}", _loginData, ex.Message);
        }
    }

    void OnSimulatorConnection(BaseEvent ev)
    {
        bool success = (bool)ev.Params["success"];

        // A failed simulator connection is only logged.
        if (!success)
        {
            Util.LogError("{0} - 'OnSimulatorConnection' fail !", _loginData);
            Util.PrintEventError("error:", ev);
            return;
        }

        Util.Log("send LoginRequest : {0}, reconnect={1}", Session.Session, _reconnect);
        var handle = string.Empty;
        var token = string.Empty; 
        // Credentials are empty; the session string identifies the user, and _reconnect asks the
        // server to restore a previous game.
        var data = CreateGreetingSFSObject(Session.Session, null, _reconnect, Language);
        var loginRequest = new LoginRequest(handle, token, ZoneName, data);
        Smartfox.Send(loginRequest);
    }

    void OnSimulatorAuthorizationError(BaseEvent ev)
    {
        Util.PrintEventError("error simulator auth , id : " + _loginData, ev);
        // BadLogin lets Logout clear saved credentials; Disconnect then resets Status to None.
        Status.Value = ClientStatus.BadLogin;
        Disconnect();
    }

    void OnSimulatorAuthorization(BaseEvent evt)
    {
        var data = (ISFSObject)evt.Params["data"];
        Net.Protocol.Welcome welcome = Util.ReadFrom<Net.Protocol.Welcome>(data);
        // Set before the result code is checked, so a later connection loss retries even after a
        // non-OK welcome.
        _reconnect = true;
        Status.Value = ClientStatus.Connected;
        Util.Log("server send Welcome : {0},{1},Messages...({2})", 
            welcome.UserId == null ? "null" : welcome.UserId.ExternalId, 
            welcome.ResultCode, 
            welcome.Messages.Count); 
        User = welcome.UserId;
        IsConfirmed = welcome.Confirmed;
        // All listeners are replaced. Connection-loss listeners come back in the error branch
        // below or in JoinToLobby.
        Smartfox.RemoveAllEventListeners();

        Smartfox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnSMFExtensionResponse);
        SubscribeOnRoomJoin();

        UnityEngine.Debug.Log("OnSimulatorAuthorization: " + welcome.ResultCode);

        // была ошибка при авторизации, вероятно сервер еще не запущен
        if (welcome.ResultCode != Net.Protocol.SystemConstants.RESULT_OK)
        {
            Smartfox.AddEventListener(SFSEvent.CONNECTION_LOST, LostConnection);
            Smartfox.AddEventListener(SFSEvent.SOCKET_ERROR, LostConnection);

            // новый клиент с локальным сейвом - переход в магазин для регистрации
            if (welcome.ResultCode == Net.Protocol.SystemConstants.RESULT_CHARACTER_NOT_INITIALAZED_YET)
            {
                ShopHandler.Init = ShopHandler.InitType.Init;
                SceneManager.Load("Shop", true);
            }
            else
            // донор для регистрации - он должен создавать первичные данные по cookie
            if (welcome.ResultCode == Net.Protocol.SystemConstants.RESULT_CHARACTER_NOT_CREATED_YET)
            {
                ShopHandler.Init = ShopHandler.InitType.Create;
                SceneManager.Load("Shop", true);
            }
            else
            // данные есть но по каким-то причинам сервер не подтянул из базы - очень важный код
            if (welcome.ResultCode == Net.Protocol.SystemConstants.RESULT_ALREADY_AT_THE_TABLE)
            {
                RestoreData.Restore();
            }
            else
            {
                Util.LogError("authorization error with code : " + welcome.ResultCode);
                Smartfox.Disconnect();
            }
        }
        else
        {
            AfterAuth();
        }
    }

    internal static void AfterAuth()
    {
// все хорошо - сохраним данные по протоколу связи
        if (_loginData is Net.Protocol.LoginInfo)
        {
            // Only LoginInfo logins are saved; guest logins rely on the session stored in
            // OnCentralAutorization.
            var loginInfo = (Net.Protocol.LoginInfo)_loginData;
            PlayerPrefs.SetInt("Client.LoginType", (int) loginInfo.Type);
            if (loginInfo.Type == Net.Protocol.LoginType.EMAIL)
            {
                PlayerPrefs.SetString("Client.Email", loginInfo.ExternalUserId);
                PlayerPrefs.SetString("Client.Password", loginInfo.Password);
                AssetsCore.MessageSystem.Send("RegCheck", null);
            }
        }

        // Reset once the login has gone through.
        IsEmailReg = false;
                    
// если успешно, то заходим в лобби
        Instance.JoinToLobby();

        // общее правило для клиентов
        if (SceneManager.ActiveScene != "Shop" || Client.Wardrobe == null)
        {
            // Stays in Shop only when Shop is active and a Wardrobe is loaded; otherwise goes to
            // Main unless Lobby or Main is already active.
            if (SceneManager.ActiveScene != "Lobby" && SceneManager.ActiveScene != "Main")
                SceneManager.Main();
        }
    }

    internal static void GetOwner()
    {
        // The request is sent only once User is known.
        if (User != null)
            Send(new Net.Protocol.GetPlayersAccounts { UserIdList = new List<Net.Protocol.UserId>() { User }});
    }

    void SubscribeOnRoomJoin()
    {
        // All four handlers are removed first so none is ever registered twice; afterwards only
        // the general room handlers remain, and the lobby-only ones are gone.
        Smartfox.RemoveEventListener(SFSEvent.ROOM_JOIN, OnRoomJoin);
        Smartfox.RemoveEventListener(SFSEvent.ROOM_JOIN_ERROR, OnRoomJoinError);
        Smartfox.RemoveEventListener(SFSEvent.ROOM_JOIN, OnJoinedToLobbyRoom);
        Smartfox.RemoveEventListener(SFSEvent.ROOM_JOIN_ERROR, OnJoinedToLobbyRoomError);

        Smartfox.AddEventListener(SFSEvent.ROOM_JOIN, OnRoomJoin);
        Smartfox.AddEventListener(SFSEvent.ROOM_JOIN_ERROR, OnRoomJoinError);
    }

    void OnJoinedToLobbyRoom(BaseEvent ev)
    {
        Util.Log("joined to lobby room");
        // From here Check callers resume, keep-alives start, and Reconnect reuses _loginData.
        IsLoggedIn = true;
        _firstLogin = true;

        // Later joins, such as tables, go only to OnRoomJoin and OnRoomJoinError.
        SubscribeOnRoomJoin();

        // нотификация всем компонентам, что подключились в лоббби
        OnLoggedIn();
    }

    void OnJoinedToLobbyRoomError(BaseEvent ev)
    {
        Util.Log("join to lobby romm error !");
        // Failing to join the lobby drops the connection, and the connection-loss handlers then
        // decide on reconnecting.
        Smartfox.Disconnect();
    }

    void HandleRequest(int request, int code)
    {
        switch (request)
        {
            // A successful VIP purchase sets Vip at once; 1 is any value above 0, matching the > 0
            // test in UpdatePlayer.
            case Net.Protocol.SystemConstants.REQUEST_VIP:
                if (code == Net.Protocol.SystemConstants.RESULT_OK)
                {
                    Vip.Value = true;
                    Player.GameProfile.VipExpirationTime = 1;
                }
                break;

            // join to table
            case Net.Protocol.SystemConstants.REQUEST_TAKE_A_SEAT:
                // Taking a seat is tracked with the room name only when a table is current.
                if (code == Net.Protocol.SystemConstants.RESULT_OK && CurrentTable != null)
                    AppsFlyer.trackEvent("TakeASeat", TableInfoHelper.Room(CurrentTable).Name);
                break;
        }
    }
        
    void OnSMFExtensionResponse(BaseEvent evt)
    {
        // The command name chooses the parser; each payload is read into the Thrift type of the
        // same name.
        string cmdName = (string)evt.Params["cmd"];
        ISFSObject data = (ISFSObject) evt.Params["params"];

        switch (cmdName)
        {
            case "AdvancedResult":
                var adv = Util.ReadFrom<Net.Protocol.AdvancedResult>(data);
                // The last stack is parsed from the parameter list, and OnAdvancedResult still
                // fires for every AdvancedResult.
                if (adv.RequestCode == Net.Protocol.SystemConstants.REQUEST_GET_LAST_STACK)
                {
                    foreach (var pa in adv.ParamList)
                    {
                        switch (pa.Type)
                        {
                            case Net.Protocol.ResultParamType.LastStack:
                                LastStack = Int64.Parse(pa.Value);
                                break;
                        }
                    }
                }
                OnAdvancedResult(adv);
                break;

            case "Result":
                var res = Util.ReadFrom<Net.Protocol.Result>(data);
                // Local state changes before OnResult subscribers, including CheckResult handlers,
                // run.
                HandleRequest(res.RequestCode, res.ResultCode);
                OnResult(res);
                break;

            case "ChatMessage":
                OnChatMessage(Util.ReadFrom<Net.Protocol.ChatMessage>(data));
                break;

            case "Rules":
                Rules = Util.ReadFrom<Net.Protocol.Rules>(data);
                // The current rule is looked up again because rules can change while sitting at a
                // table.
                if (CurrentTable != null)
                    CurrentRule = Rules.RuleList.Find(it => it.RuleId == CurrentTable.RuleId);
                break;

            case "CreatePlayers":
                CreatePlayers = Util.ReadFrom<Net.Protocol.CreatePlayers>(data);
                // Only the first player owned by this user updates Player; the whole list is then
                // passed to subscribers.
                if (User != null && CreatePlayers != null && CreatePlayers.PlayerList != null)
                {
                    foreach (var pla in CreatePlayers.PlayerList)
                    {
                        if (UserUtil.IsOwner(pla.UserId))
                        {
                            UpdatePlayer(pla);
                            break;
                        }
                    }
                }
                OnCreatePlayers(CreatePlayers);
                break;

            case "Templates":
                Templates = Util.ReadFrom<Net.Protocol.Templates>(data);
                OnTemplates(Templates);
                break;

            case "Wardrobe":
                Wardrobe = Util.ReadFrom<Net.Protocol.Wardrobe>(data);
                OnWardrobe(Wardrobe);
                break;

            // Accepted and ignored, with no event raised.
            case "ServerInfos":
                break;

            case "TableInfos":
                HandleTableInfos(Util.ReadFrom<Net.Protocol.TableInfos>(data));
                break;

            case "ActiveHints":
                ActiveHints = Util.ReadFrom<Net.Protocol.ActiveHints>(data);
                OnActiveHints(ActiveHints);
                break;

            case "CompetitionResult":
                var compWin = Util.ReadFrom<Net.Protocol.CompetitionResult>(data);
                HandleCompetitionWin(compWin);
                break;

            default:
                // "Disposition" is stored and flagged, and it still reaches OnExtensionResponse
                // like any other unknown command.
                if (cmdName == "Disposition")
                {
                    _isDispositionMissing = true;
                    _dataDisposition = data;
                }
                OnExtensionResponse(cmdName, data);
                break;
        }
    }

    void HandleCompetitionWin(Net.Protocol.CompetitionResult res)
    {
        // Appends each result; nothing in this class removes entries.
        CompetitionResults.Add(res);
    }

    void HandleTableInfos(Net.Protocol.TableInfos tableInfos)
    {
        // A message without a list changes nothing and raises no events.
        if (tableInfos.TableInfoList == null)
        {
            Util.Log("TableInfoList is null");
            return;
        }

        // The first message builds the full list, dropping REMOVED entries and tables without a
        // room; later messages are deltas.
        if (TableInfos == null)
        {
            TableInfos = new List<Net.Protocol.TableInfo>(tableInfos.TableInfoList);
            // remove tables without room
            TableInfos.RemoveAll(it => it.UpdateType == Net.Protocol.UpdateType.REMOVED || TableInfoHelper.Room(it) == null);
        }
        else
        {
            // Deltas skip tables without a room. For example, REMOVED for id 7 deletes every entry
            // with id 7, CHANGED replaces an existing id or appends a new one, and other update
            // types are ignored.
            foreach (var it in tableInfos.TableInfoList)
            {
                if (TableInfoHelper.Room(it) == null) 
                    continue;

                if (it.UpdateType == Net.Protocol.UpdateType.REMOVED)
                {
                    TableInfos.RemoveAll(n => n.TableId == it.TableId);
                }
                else
                // add or modify
                if (it.UpdateType == Net.Protocol.UpdateType.CHANGED)
                {
                    var index = TableInfos.FindIndex(n => n.TableId == it.TableId);
                    if (index >= 0)
                        TableInfos[index] = it;
                    else
                        TableInfos.Add(it);
                }
            }
        }

// нотификация, что есть сведения от сервера по таблам (если tableInfos = null - значит из кэша)
        OnTableInfos(tableInfos);

// нотификация, что обновлились данные одной из таблиц
        foreach (var table in tableInfos.TableInfoList)
        {
            // Every table with a room is reported, including removed ones, so listeners must check
            // UpdateType.
            if (TableInfoHelper.Room(table) != null)
                OnUpdateTable(table);
        }
    }

    void UpdatePlayer(Net.Protocol.Player player)
    {
        if (player == null)
            return;

        // The A/B event is sent once, on the first player record: Abtest 2 or more reports "B",
        // and 1 or less reports "A".
        if (Player == null)
        {
            AppsFlyer.trackEvent("ABTest", player.Abtest > 1 ? "B" : "A");
        }

        // The reactive values are updated before OnPlayerChanged, so bound UI already shows the
        // new money and name.
        Player = player;
        User = player.UserId;
        Chips.Value = player.Money.Chips;
        Gold.Value = player.Money.Gold;
        Tickets.Value = player.CompetitionTickets;
        Vip.Value = player.GameProfile.VipExpirationTime > 0;
        Name.Value = PlayerUtil.DisplayName(Player);

        // уведомление о том, что данные игрока обновились
        OnPlayerChanged();
    }

// переход в лобби
    private void JoinToLobby()
    {
        // The lobby must be in the room list; if it is missing, the client disconnects instead of
        // joining.
        var room = Smartfox.RoomManager.GetRoomByName("lobby");
        if (room == null)
        {
            Disconnect();
            return;
        }

        // на случай прерывания подключения до стадии подключения подписываемся до логина
        // (после создания персонажа обработчики уже добавлены: не дублируем их)
        Smartfox.RemoveEventListener(SFSEvent.CONNECTION_LOST, LostConnection);
        Smartfox.RemoveEventListener(SFSEvent.SOCKET_ERROR, LostConnection);
        Smartfox.AddEventListener(SFSEvent.CONNECTION_LOST, LostConnection);
        Smartfox.AddEventListener(SFSEvent.SOCKET_ERROR, LostConnection);

        // These run in addition to OnRoomJoin, which has been attached since authorization;
        // SubscribeOnRoomJoin removes them after the join.
        Smartfox.AddEventListener(SFSEvent.ROOM_JOIN, OnJoinedToLobbyRoom);
        Smartfox.AddEventListener(SFSEvent.ROOM_JOIN_ERROR, OnJoinedToLobbyRoomError);

        var joinRequest = new JoinRoomRequest(room.Id);
        Smartfox.Send(joinRequest);
    }

    public static long Money(Net.Protocol.GameCurrency currency)
    {
        // Currencies other than Chip and Gold count as 0.
        switch (currency)
        {
        case Net.Protocol.GameCurrency.Chip:
            return Chips.Value;

        case Net.Protocol.GameCurrency.Gold:
            return Gold.Value;

        default:
            return 0;
        }
    }

    public static int GetRequiedLevel(int level)
    {
        // Returns the required level when the player is below it, otherwise -1; for example, level
        // 5 with 7 required gives 7, and level 7 gives -1.
        return (Player.GameProfile.Level < level) ? level : -1;
    }

    public static bool HasMoney(Net.Protocol.GameCurrency currency, long amount)
    {
        return Money(currency) >= amount;
    }

// проверить, хватает ли данного типа денег у персонажа, вывести сообщение
    public static bool CheckMoney(Net.Protocol.GameCurrency currency, long amount, int level = 0, bool showError = true)
    {
        // The level is checked before money; the default level 0 passes for any non-negative
        // player level.
        if (Player.GameProfile.Level < level)
        {
            if (showError)
                InfoDialog.Show("Mobile.Info.RequireLevel", InfoDialog.EIcon.INFO, null, TurbostartHandler.Show, level);
            return false;
        }

        // With 500 chips and an amount of 800, the result is false and the dialog offers to buy
        // that currency, passing the amount.
        var result = Money(currency) >= amount;
        if (!result && showError)
            InfoDialog.Show("Mobile.Info.NotEnoughMoney", InfoDialog.EIcon.INFO, null, () => {
                MessageSystemHelper.Send(Instance, "BuyMoneyDialog", new Dictionary<string, object> {
                    { "Currency", currency },
                    { "Money", amount }
                });
            });
        return result;
    }

// проверить, хватает ли данного типа денег у персонажа, вывести сообщение и списать 
// немедленно на клиенте деньги, дальше сервер запрос вернет обновление сведений
    public static bool SubtractMoney(Net.Protocol.GameCurrency currency, long amount, int level = 0)
    {
        // The deduction is made on the client at once; the server's next player update overwrites
        // these values. Other currencies return true unchanged.
        if (!CheckMoney(currency, amount, level))
            return false;
        
        if (currency == Net.Protocol.GameCurrency.Chip)
            Chips.Value -= amount;
        else 
        if (currency == Net.Protocol.GameCurrency.Gold)
            Gold.Value -= amount;

        return true;
    }

// запрос джоина за столом
    public static void Join(Net.Protocol.TableInfo table, System.Action onComplete, bool asSpectator = true)
    {
        // Table rooms are named by table id; when the room is unknown, nothing happens and
        // onComplete is never called.
        var room = Smartfox.GetRoomByName(table.TableId.ToString());
        if (room == null)
            return;
        
        AppsFlyer.trackEvent("join", TableInfoHelper.Room(table).Name);
        CurrentTable = table;
        CurrentRule = TableInfoHelper.Rule(table);
        // The table is saved after CurrentTable is set, so a reconnect can restore it.
        RestoreData.Save();
        _joinCallback = onComplete;
        // Joins as a spectator unless asSpectator is false.
        var joinRequest = new JoinRoomRequest(room.Id, null, 0, asSpectator);
        Smartfox.Send(joinRequest);
    }

// запрос перед переходом за другой стол, roomId - если не указан берем CurrentTable
    public static void Leave(string roomId = null)
    {
        // Requires a connection and a room, either passed in or taken from CurrentTable.
        if (Smartfox == null)
            return;

        if (roomId == null && CurrentTable == null)
            return;

        if (roomId == null)
            roomId = CurrentTable.TableId.ToString();

        // Table state and restore data are cleared before the leave request is sent.
        CurrentTable = null;
        CurrentRule = null;
        RestoreData.Clean();

        Smartfox.Send(new LeaveRoomRequest(Smartfox.GetRoomByName(roomId)));

        // Joins the lobby again when it is not among the joined rooms.
        if (!Smartfox.RoomManager.GetJoinedRooms().Any(it => it.IsJoined && it.Name == "lobby"))
            Instance.JoinToLobby();
    }

    private void OnRoomJoin(BaseEvent evt)
    {
        // The pending callback runs for whichever room is joined, even if it is not recognized
        // below.
        if (_joinCallback != null)
            _joinCallback();
        _joinCallback = null;

        SFSRoom room = evt.Params["room"] as SFSRoom;
        if (room == null)
        {
            RestoreData.Clean();
            return;
        }

        // пробуем распознать, что подключились в игру (tableId)
        if (room.IsGame && CurrentTable == null)
        {
            // The game room's name is parsed as a table id; a join made without Join, such as a
            // server restore, is matched against TableInfos here.
            var tableId = Int64.Parse(room.Name);
            CurrentTable = TableInfos.Find(it => it.TableId == tableId);
            if (CurrentTable != null)
                CurrentRule = TableInfoHelper.Rule(CurrentTable);
            UnityEngine.Debug.Log(tableId + " " + CurrentTable);
        }

        // A non-game room or a mismatched table clears restore data and keeps the current scene.
        if (!room.IsGame || CurrentTable == null || Int64.Parse(room.Name) != CurrentTable.TableId)
        {
            RestoreData.Clean();
            return;
        }

        // Event processing pauses for up to 5 seconds while the table scene loads.
        SetEnabled(false);
        SceneManager.Load(TableInfoHelper.Room(CurrentTable).AssetBundle, true);
    }

    /// <summary>
    /// Переход на один из столов по приглашению.
    /// </summary>
    /// <param name="evt"></param>
    /// <remarks>
    /// Приглашения можно получать только в лобби, заходя на стол по приглашению
    /// автоматы переключения(v2, v13, v24) не срабатывают и после выхода со стола
    /// клиент некорректно отображается из-за того что пришел некорректный ответ.
    /// </remarks>
    private void OnRoomJoinError(BaseEvent evt)
    {
        // Every error parameter is logged.
        foreach (object k in evt.Params.Keys)
            Util.Log("OnRoomJoinError: " + k + " = " + evt.Params[k]); 

        // The failed join leaves no current table or rule.
        CurrentTable = null;
        CurrentRule = null;

        // женерация события для ситематизации интерфейса
        OnJoinToRoomError();

        // remove phantom tables
        foreach (var it in new List<Net.Protocol.TableInfo>(TableInfos))
        {
            // The list is copied so entries can be removed during the loop; tables with no
            // SmartFox room are dropped.
            if (Smartfox.GetRoomByName(it.TableId.ToString()) == null)
                TableInfos.Remove(it);
        }
        // Null tells listeners the list changed locally; the default handler then sets Tables to
        // null.
        OnTableInfos(null);
    }

// плохо, но вынужден оставить пока нету других решений
    internal void InvokeWardrobe()
    {
        // Raises OnWardrobe again with the wardrobe already cached.
        OnWardrobe(Wardrobe);
    }

    public static void PlayerAvatar(Net.Protocol.Player player, System.Action<UnityEngine.Sprite> callback)
    {
        // An empty URL returns null at once, with no request.
        var url = player.SocialProfile.AvatarUrl;

        if (string.IsNullOrEmpty(url))
        {
            callback(null);
            return;
        }            

        // Download errors also yield null.
        ObservableWWW.GetWWW(url).DoOnError(www => {
            callback(null);
        }).Subscribe(www => {
            Texture2D tex = www.texture;
            // Textures smaller than 10 pixels on either side yield null.
            if (tex.width < 10 || tex.height < 10)
            {
                callback(null);
                return;
            }
            // The texture is compressed, then wrapped in a full-size sprite with a centered pivot.
            tex.Compress(true);
            callback(Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)));
        });
    }

    /// <summary>
    /// Events are static Action fields with no-op defaults, so they can be invoked without null
    /// checks; subscribe with +=, because = replaces every existing handler.
    /// </summary>
    public static System.Action OnPlayerChanged = () => {};
    /// <summary>
    /// The default handler logs each result; CheckResult adds and removes one-shot handlers here.
    /// </summary>
    public static System.Action<Net.Protocol.Result> OnResult = (Net.Protocol.Result n) => { Util.Log("<color=blue>" + n + "</color>"); };
    public static System.Action<Net.Protocol.AdvancedResult> OnAdvancedResult = (Net.Protocol.AdvancedResult n) => { AdvancedResultHelper.Print(n); };
    public static System.Action<Net.Protocol.ChatMessage> OnChatMessage = (Net.Protocol.ChatMessage n) => {};
    public static System.Action<Net.Protocol.CreatePlayers> OnCreatePlayers = (Net.Protocol.CreatePlayers n) => {};
    public static System.Action<Net.Protocol.Templates> OnTemplates = (Net.Protocol.Templates n) => {};
    public static System.Action<Net.Protocol.Wardrobe> OnWardrobe = (Net.Protocol.Wardrobe n) => {};
    /// <summary>
    /// The default handler writes each message into Tables, so Tables holds the latest delta, or
    /// null after a join error.
    /// </summary>
    public static System.Action<Net.Protocol.TableInfos> OnTableInfos = (Net.Protocol.TableInfos n) => { Tables.Value = n; };
    public static List<Net.Protocol.CompetitionResult> CompetitionResults = new List<Net.Protocol.CompetitionResult>();
    public static System.Action<Net.Protocol.ActiveHints> OnActiveHints = (Net.Protocol.ActiveHints n) => {};
    /// <summary>
    /// Reactive currency and profile values, filled by UpdatePlayer, changed by SubtractMoney and
    /// zeroed by Clean.
    /// </summary>
    public static LongReactiveProperty Gold = new LongReactiveProperty();
    public static LongReactiveProperty Chips = new LongReactiveProperty();
    public static LongReactiveProperty Tickets = new LongReactiveProperty();
    public static BoolReactiveProperty Vip = new BoolReactiveProperty();
    public static StringReactiveProperty Name = new StringReactiveProperty();
    public static System.Action<Net.Protocol.TableInfo> OnUpdateTable = (Net.Protocol.TableInfo n) => {};
    public static System.Action<string> OnJoinToRoom = (string n) => {};
    public static System.Action OnJoinToRoomError = () => {};
    public static System.Action OnReconnect = () => {};
    public static System.Action<string, ISFSObject> OnExtensionResponse = (string s, ISFSObject o) => { Util.Log("OnExtensionResponse: " + s); };
    public static System.Action OnLoggedIn = () => {};
    /// <summary>
    /// Latest TableInfos message, set by the default OnTableInfos handler.
    /// </summary>
    public static ReactiveProperty<Net.Protocol.TableInfos> Tables = new ReactiveProperty<Net.Protocol.TableInfos>();
}
