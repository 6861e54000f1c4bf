using System.Linq;
using Lantaro.MyChild.School;
using PRIBEVAN;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
	public partial class GameHost
	{
		string _shownSchool;

		/// <summary>
		/// The school edition's services, kept across scenes: the school server client (its address
		/// is the SCHOOL_SERVER_URL setting), its error handler and the service they report through,
		/// which the chapter end sends its statistics to; and the modal service the errors show in,
		/// when the boot has none; and the school menus over the start, the first one chosen by the
		/// stored licence, with the fake school on them (the developer's buttons that send its commands).
		/// </summary>
		public void BuildSchool()
		{
			var root = new GameObject("School");
			root.SetActive(false);
			Object.DontDestroyOnLoad(root);
			if (Object.FindObjectOfType<ModalService>(true) == null)
				root.AddComponent<ModalService>();
			var service = root.AddComponent<SchoolNetworkService>();
			Set(service, "_networkHandler", root.AddComponent<SchoolNetworkHandler>());
			service.errorHandler = root.AddComponent<SchoolErrorHandler>();
			var menus = BuildSchoolMenus(root);
			var fake = Child<SchoolTestFunctions>(menus.gameObject, "FakeSchool");
			fake.MessageText = "Test message";
			MenuButton(fake.gameObject, "FakeSchoolSubmitMessageButton", fake.SubmitMessage);
			MenuButton(fake.gameObject, "FakeSchoolGetChatButton", fake.GetChat);
			MenuButton(fake.gameObject, "FakeSchoolSubmitStatisticsButton", fake.SubmitStatistics);
			root.SetActive(true);
			menus.OpenPrimaryMenu();
			SceneManager.sceneLoaded += (scene, mode) => BuildSchoolParts(scene);
		}

		/// <summary>
		/// The school edition's parts of the game's scenes: the "Loading" scene the school menus go
		/// to the game with holds the game menu, which covers the school menus and has the way back
		/// to them; a game's in-game menu shows them as its overlay.
		/// </summary>
		static void BuildSchoolParts(Scene scene)
		{
			var root = scene.GetRootGameObjects();
			if (scene.name == "Loading")
			{
				SchoolMenuManager.HideSchoolMenuIngame();
				var back = Child<BackToSchool>(root[0], "BackToSchool");
				back.transform.SetParent(null);
				MenuButton(back.gameObject, "BackToSchoolButton", back.GoBackToSchoolMenu);
			}
			else if (scene.name == "Main")
				MenuButton(root.First(go => go.name == "InGameMenu"), "SchoolMenuButton", SchoolMenuManager.ShowSchoolMenuIngame);
		}

		/// <summary>
		/// The school menus on their overlay canvas, each a menu of the school menu manager: the
		/// licence login with its error box, the choice of school, class and user name, the logged-in
		/// menu, the class chat with its reply box and the teacher's comments with the answer box;
		/// the logged-in menu plays the game (going to it, or back to it in a game), as the login
		/// does without a licence (the chapter end then sends no statistics).
		/// </summary>
		static SchoolMenuManager BuildSchoolMenus(GameObject root)
		{
			var prefabs = new GameObject("SchoolPrefabs");
			prefabs.transform.SetParent(root.transform);
			prefabs.SetActive(false);
			var canvas = Child<OverlaySchoolCanvas>(root, "SchoolCanvas");
			var menus = canvas.gameObject.AddComponent<SchoolMenuManager>();
			Set(menus, "_canvas", canvas.gameObject.AddComponent<Canvas>());

			var login = MenuWith<SchoolLogin>(menus, "SchoolLoginMenu");
			Set(login, "_inputField", Child<TMP_InputField>(login.gameObject, "LicenceInput"));
			Set(login, "_button", MenuButton(login.gameObject, "LoginButton", login.TryAuthenticate));
			var box = Part(login, "LoginErrorBox");
			box.SetActive(false);
			Set(login, "_errorMessageContainer", box);
			Set(login, "_errorMessageText", Child<TextMeshProUGUI>(box, "LoginErrorText"));

			var register = MenuWith<SchoolRegister>(menus, "SchoolRegisterMenu");
			Set(register, "_superGroupDropdown", Child<TMP_Dropdown>(register.gameObject, "SchoolDropdown"));
			Set(register, "_groupDropdown", Child<TMP_Dropdown>(register.gameObject, "ClassDropdown"));
			Set(register, "_usernameInput", Child<TMP_InputField>(register.gameObject, "UserNameInput"));

			var chat = MenuWith<DisplaySchoolChat>(menus, "SchoolChatMenu");
			var scroll = new GameObject("ScrollChat", typeof(RectTransform));
			scroll.transform.SetParent(chat.transform);
			var view = scroll.AddComponent<MyScrollView>();
			var content = new GameObject("Content", typeof(RectTransform));
			content.transform.SetParent(scroll.transform);
			view.content = content.GetComponent<RectTransform>();
			var chatPopulater = chat.gameObject.AddComponent<ScrollViewPopulater>();
			Set(chatPopulater, "_spawnParent", view.content);
			var line = Child<UIChatMessage>(prefabs, "ChatMessage");
			foreach (var field in new[] { "_userNameText", "_messageText", "_timeText" })
				Set(line, field, Child<TextMeshProUGUI>(line.gameObject, field.TrimStart('_')));
			Set(chat, "_scrollView", view);
			Set(chat, "_scrollViewPopulater", chatPopulater);
			Set(chat, "_chatPrefabToSpawn", line.gameObject);
			Set(chat, "_uiRefreshControl", chat.gameObject.AddComponent<PullToRefresh.UIRefreshControl>());
			var reply = Child<WriteChatReply>(chat.gameObject, "WriteChatReply");
			reply.gameObject.SetActive(false);
			Set(reply, "_inputField", Child<TMP_InputField>(reply.gameObject, "ChatReplyInput"));
			Set(reply, "_submitButton", MenuButton(reply.gameObject, "ChatSendButton", reply.PostChatReply));
			Set(reply, "_scrollChat", scroll);
			MenuButton(chat.gameObject, "ChatWriteButton", () =>
			{
				scroll.SetActive(false);
				reply.gameObject.SetActive(true);
				reply.ClearChatEntry();
			});

			var comments = MenuWith<DisplaySchoolComments>(menus, "SchoolCommentsMenu");
			var list = Part(comments, "ScrollComments");
			var commentsPopulater = comments.gameObject.AddComponent<ScrollViewPopulater>();
			Set(commentsPopulater, "_spawnParent", list.transform);
			var answer = Child<WriteCommentAnswer>(comments.gameObject, "WriteCommentAnswer");
			answer.gameObject.SetActive(false);
			Set(answer, "_inputField", Child<TMP_InputField>(answer.gameObject, "AnswerInput"));
			Set(answer, "_submitButton", MenuButton(answer.gameObject, "AnswerSendButton", answer.PostCommentAnswer));
			Set(answer, "_displayComment", Comment(answer.gameObject, "AnsweringComment", "AnsweringRespondButton"));
			Set(answer, "_scrollComments", list);
			Set(comments, "_scrollViewPopulater", commentsPopulater);
			Set(comments, "_commentPrefabToSpawn", Comment(prefabs, "Comment", "RespondButton").gameObject);
			Set(comments, "_scrollableCommentsContainer", list);
			Set(comments, "_writeCommentAnswer", answer);
			Set(comments, "m_UIRefreshControl", comments.gameObject.AddComponent<PullToRefresh.UIRefreshControl>());
			MenuButton(comments.gameObject, "UnansweredCommentsButton", comments.FinishedWithComment, comments.PopulateUnansweredComments);
			MenuButton(comments.gameObject, "AnsweredCommentsButton", comments.FinishedWithComment, comments.PopulateAnsweredComments);

			var loggedIn = Child<Menu>(canvas.gameObject, "SchoolMenu");
			Hide(loggedIn.gameObject.AddComponent<CanvasGroup>());
			UnityEngine.Events.UnityAction toLoggedIn = () => menus.OpenMenu(loggedIn.name), toRegister = () => menus.OpenMenu(register.name);
			MenuButton(loggedIn.gameObject, "SchoolChatButton", () => menus.OpenMenu(chat.name), chat.InitializeChat);
			MenuButton(loggedIn.gameObject, "SchoolCommentsButton", () => menus.OpenMenu(comments.name), comments.LoadAndPopulateComments);
			MenuButton(loggedIn.gameObject, "SchoolClassButton", toRegister, register.LoadAllGroups);
			MenuButton(loggedIn.gameObject, "SchoolLogoutButton", login.Logout);
			MenuButton(loggedIn.gameObject, "SchoolPlayButton", menus.GoToGame_WithLogin);
			MenuButton(login.gameObject, "SchoolSkipLoginButton", menus.GoToGame_SkipLogin);
			MenuButton(chat.gameObject, "ChatBackButton", toLoggedIn);
			MenuButton(comments.gameObject, "CommentsBackButton", comments.FinishedWithComment, toLoggedIn);
			Set(register, "_continueButton", MenuButton(register.gameObject, "RegisterContinueButton", register.StoreUserOptions, toLoggedIn));
			login.OnLogin = Event(toRegister, register.LoadAllGroups);
			login.OnLogout = Event(() => menus.OpenMenu(login.name));

			menus._notLoggedInMenu = login.GetComponent<Menu>();
			menus._loggedInNotInitializedMenu = register.GetComponent<Menu>();
			menus._loggedInMenu = loggedIn;
			Set(menus, "_menus", menus.GetComponentsInChildren<Menu>(true));
			return menus;
		}

		/// <summary>A comment with its title, question and respond button.</summary>
		static UISchoolComment Comment(GameObject parent, string name, string button)
		{
			var comment = Child<UISchoolComment>(parent, name);
			comment._respondButton = Child<Button>(comment.gameObject, button);
			Set(comment, "_titleText", Child<TextMeshProUGUI>(comment.gameObject, "Title"));
			Set(comment, "_questionText", Child<TextMeshProUGUI>(comment.gameObject, "Question"));
			return comment;
		}

		/// <summary>
		/// Shows the player the open school menu when it changes or shows again: its texts (a row's
		/// texts on one line), the chosen options and the typed input.
		/// </summary>
		void ShowSchool()
		{
			var menus = Object.FindObjectOfType<SchoolMenuManager>();
			var menu = menus?.GetComponentsInChildren<Menu>().FirstOrDefault(m => m.TargetState);
			if (menu == null)
			{
				_shownSchool = null;
				return;
			}
			var parts = menu.GetComponentsInChildren<Component>().Select(part => part switch
			{
				TMP_Text text => (part.transform.parent, text.text),
				TMP_InputField input when input.text != "" => (part.transform, input.name + ": " + input.text),
				TMP_Dropdown choice when choice.options.Count > 0 => (part.transform, choice.name + ": " + choice.options[choice.value].text),
				_ => (null, null)
			}).Where(part => !string.IsNullOrEmpty(part.Item2));
			string shown = "school: " + menu.name + string.Concat(parts.GroupBy(part => part.Item1).Select(row => "\n  " + string.Join(" | ", row.Select(part => part.Item2))));
			if (shown == _shownSchool) return;
			_shownSchool = shown;
			_out.WriteLine(shown);
		}

		/// <summary>"!type NAME TEXT": the player types the text into the input field called NAME.</summary>
		void Type(string line)
		{
			var words = line.Split(' ', 2);
			var field = Object.FindObjectsOfType<Selectable>(true).FirstOrDefault(s => s.name == words[0] && s.gameObject.activeInHierarchy && s.IsInteractable() && Uncovered(s) && (s is InputField || s is TMP_InputField));
			string text = words.Length > 1 ? words[1] : "";
			if (field is InputField input) input.text = text;
			else if (field is TMP_InputField tmpInput) tmpInput.text = text;
			else _out.WriteLine($"no input field called {words[0]} to type in");
		}

		/// <summary>
		/// "!choose NAME OPTION": the player chooses the option with that text in the dropdown called
		/// NAME, which tells its listeners as a click on the option does.
		/// </summary>
		void Choose(string line)
		{
			var words = line.Split(' ', 2);
			string text = words.Length > 1 ? words[1] : "";
			var dropdown = Object.FindObjectsOfType<Selectable>(true).FirstOrDefault(s => s.name == words[0] && s.gameObject.activeInHierarchy && s.IsInteractable() && Uncovered(s) && (s is Dropdown || s is TMP_Dropdown));
			var options = dropdown is Dropdown uiDropdown ? uiDropdown.options.Select(o => o.text) : (dropdown as TMP_Dropdown)?.options.Select(o => o.text);
			int index = options?.ToList().IndexOf(text) ?? -1;
			if (dropdown == null) _out.WriteLine($"no dropdown called {words[0]} to choose in");
			else if (index < 0) _out.WriteLine($"no option {text} in {words[0]}");
			else if (dropdown is Dropdown chosen) chosen.value = index;
			else ((TMP_Dropdown)dropdown).value = index;
		}
	}
}
