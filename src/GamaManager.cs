/*
 * Runs the main scene. Awake loads or creates the Player, builds generator state advanced to the
 * current time, and hooks menus, notification icons, an ad trigger and fever mode to that one
 * shared player. Start then hides every panel and starts the tutorial on first launch.
 * OnApplicationPause saves the generator and player when the app is paused, and rebuilds generator
 * state from the save when it resumes. Fever mode is a coroutine that swaps the UI, background and
 * music for FeverModeDuration seconds and then swaps them back in reverse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class GamaManager : MonoBehaviour
{
	/// <summary>
	/// Seconds that fever mode lasts, waited out with WaitForSeconds, so the wait runs on scaled
	/// game time.
	/// </summary>
	private const float FeverModeDuration = 15.0f;

	/// <summary>
	/// True only while FeverModeCoroutine is waiting out its duration. It is set after the fever
	/// visuals are applied and cleared before they are restored.
	/// </summary>
	public bool IsFeverMode { get; private set; }

	[SerializeField]
	private Button adButton = default;

	[SerializeField]
	private Button menuButton = default;

	[SerializeField]
	private Button ferverModeButton = default;

	[SerializeField]
	private Button equipmentButton = default;

	[SerializeField]
	private CollectionDisplayView collectionDisplayView = default;
	
	[SerializeField]
	private EquipmentLevelUpView equipmentLevelUpView = default;

	[SerializeField]
	private ProfileView profileView = default;

	[SerializeField]
	private FeverModeView feverModeView = default;

	[SerializeField]
	private SettingView settingView = default;

	[SerializeField]
	private CollectionGetView collectionGetView = default;

	[SerializeField]
	private PrivacyPolocyView privacyPolicyView = default;

	[SerializeField]
	private TutorialView tutorialView = default;

	[SerializeField]
	private StoryDisplayView storyDisplayView = default;

	[SerializeField]
	private MenuView menuView = default;

	[SerializeField]
	private BounusView bounusView = default;
	
	[SerializeField]
	private CollectionGenerator collectionGenerator = default;

	[SerializeField]
	private RectTransform baseUi = default;

	[SerializeField]
	private Image blackCover = default;

	[SerializeField]
	private InfoDisplay infoDisplay = default;

	[SerializeField]
	private List<HidingObjectAtFever> hidingObjectsAtFever = default;

	[SerializeField]
	private List<AppearingObjectAtFever> appearingObjectsAtFever = default;

	[SerializeField]
	private Image notificationCollectionIcon = default;

	[SerializeField]
	private Image notificationEquipmentIcon = default;

	[SerializeField]
	private Image notificationFeverIcon = default;

	[SerializeField]
	private SlideInAd slideInAd = default;

	[SerializeField]
	private SlideDownAd slideDownAd = default;

	/// <summary>
	/// Set once in Awake. The lambdas wired below read this field when they run, so every view and
	/// listener works on the same instance.
	/// </summary>
	private Player player;

	private void Awake()
	{
		// Saved player data wins. A fresh default player is used only when no save exists.
		this.player = Player.HasSaveData()
			? Player.Load()
			: Player.Default();

		// The collected count is read before player.Collect runs, so the get view appears only
		// when the player held none of this Id before this shipment.
		collectionGenerator.OnShippedCollectionObservable.Subscribe(collection =>
		{
			// 新規入手ならアラート表示
			if (player.GetCollectedCount(collection.Id) == 0)
			{
				collectionGetView.Show(collection.Id);
			}

			player.Collect(collection);
		});

		// With a save, the saved state is advanced by the time since it was stored. Without one,
		// every CollectionGeneratingSpot in the scene gets an entry. Duplicate spot Ids would make
		// ToDictionary throw.
		var generatorData = GeneratorData.HasSaveData()
			? GeneratorData.CalculateCurrentData(GeneratorData.Load(), DateTime.Now)
			: GeneratorData.Default(DateTime.Now, FindObjectsOfType<CollectionGeneratingSpot>().Select(it => it.Id).ToList());
		// The generator receives the player first and then the generator data computed above.
		collectionGenerator.Initialize(player);
		collectionGenerator.LoadGeneratorData(generatorData);

		infoDisplay.Initialize(player);

		ferverModeButton.onClick.AddListener(() => feverModeView.Show(player));
		menuButton.onClick.AddListener(() => menuView.Show(player));
		equipmentButton.onClick.AddListener(() => equipmentLevelUpView.Show(player));

		menuView.AddCollectionDisplayButtonListener(() => collectionDisplayView.Show(player));
		menuView.AddProfileButtonListener(() => profileView.Show(player));
		menuView.AddSettingButtonListener(() => settingView.Show());
		menuView.AddPrivacyPolicyButtonListener(() => privacyPolicyView.Show());
		menuView.AddStoryButtonListener(storyDisplayView.Show);
		menuView.AddTutorialButtonListener(() => tutorialView.Show());

		// Each click starts a separate coroutine instance.
		this.feverModeView.OnClickFeverButton.AddListener(() => StartCoroutine(FeverModeCoroutine()));

		// プロフィールや図鑑の通知コントロール
		this.player.OnStateChangedObservable.Select(_ => this.player.IsExistsLevelUpCollection()).Subscribe(notificationCollectionIcon.gameObject.SetActive);
		// Sets the icon from the current player state, so it is correct before any change
		// notification arrives.
		notificationCollectionIcon.gameObject.SetActive(this.player.IsExistsLevelUpCollection());

		// 武器強化の通知コントロール
		this.player.OnStateChangedObservable.Select(_ => this.player.IsAbleToLevelUpEquipment()).Subscribe(notificationEquipmentIcon.gameObject.SetActive);
		notificationEquipmentIcon.gameObject.SetActive(this.player.IsAbleToLevelUpEquipment());

		// フィーバー数の通知コントロール
		this.player.FeverModeCountProperty
			.Select(feverCount => feverCount > 0)
			.Subscribe(notificationFeverIcon.gameObject.SetActive);
		notificationFeverIcon.gameObject.SetActive(this.player.FeverModeCountProperty.Value > 0);

		// 広告が強制でかかるかどうか（回せる回数残り5回）（5回から0回にしか適用しない）
		var cycleCounter = FindObjectOfType<CycleCounter>();
		// Buffer(2, 1) pairs each count with the one after it, so counts[0] is the earlier value
		// and counts[1] the later one. The ad fires once when the count drops to 5, not on the
		// first value or on a rise.
		cycleCounter.CountProperty
			.Buffer(2, 1)
			.Select(counts => new
			{
				current = counts[1],
				prev = counts[0]
			})
			.Where(info => info.current == 5 && info.current < info.prev)
			.Subscribe(_ => StartCoroutine(ShowAdsIfAbleCoroutine()));

		// 広告ボタン
		this.adButton.onClick.AddListener(AdManager.ShowAdGeneration);
	}

	/// <summary>
	/// Waits 3 seconds, then checks eligibility at that moment. Full recovery takes priority over
	/// an extra fever. For example, if both checks are true, only the slide-down ad with full
	/// recovery is offered.
	/// </summary>
	private IEnumerator ShowAdsIfAbleCoroutine()
	{
		// F5リロードなどで即広告が出てしまうケースでポーズがかからない問題
		// 3秒くらいタイムを設ける
		yield return new WaitForSeconds(3.0f);

		var isAbleFullRecovery = player.IsAbleFullRecovery(DateTime.Now);
		var isAbleAddFever = player.IsAbleAdditionalFeverMode(DateTime.Now);

		// 広告が出ないとき
		if (!Advertisement.isReady())
		{
			// With no ad ready, nothing is shown and no bonus is granted.
			yield break;
		}

		// 回復回数はフルになってないけどフルになる場合
		if (isAbleFullRecovery)
		{
			// Bonus mode is on only in this branch and off in the no-bonus branch. The slide-in
			// branch does not touch it.
			slideDownAd.SetBonusMode(true);
			slideDownAd.Show(() => {
				this.bounusView.Show("回せる回数が\n全回復したおじ！", () => {
					// 回せる回数全回復
					player.SaveLastFullRecoveryDateTime(DateTime.Now);
					this.collectionGenerator.FullRecoveryCount();
					FindObjectOfType<SeManager>().PlayLevelUpSound();
				});
			});
		}
		// フィーバー回数が増やせる場合
		else if (isAbleAddFever)
		{
			slideInAd.Show(() => {
				this.bounusView.Show("フィーバー回数が\nひとつ増えたたおじ！", () => {
					// フィーバー回数+1
					player.IncrementFeverModeCount();
					player.SaveLastFeverAdditionalDateTime(DateTime.Now);
					FindObjectOfType<SeManager>().PlayLevelUpSound();
				});
			});
		}
		// おまけならなし
		else
		{
			slideDownAd.SetBonusMode(false);
			slideDownAd.Show(() => {
				FindObjectOfType<SeManager>().PlayLevelUpSound();
			});
		}
	}

	private void Start()
	{
		// Runs after every Awake has wired the listeners, so each panel starts hidden and appears
		// only through its Show call.
		this.collectionDisplayView.gameObject.SetActive(false);
		this.equipmentLevelUpView.gameObject.SetActive(false);
		this.profileView.gameObject.SetActive(false);
		this.feverModeView.gameObject.SetActive(false);
		this.settingView.gameObject.SetActive(false);
		this.collectionGetView.gameObject.SetActive(false);
		this.privacyPolicyView.gameObject.SetActive(false);
		this.tutorialView.gameObject.SetActive(false);
		this.menuView.gameObject.SetActive(false);
		FindObjectOfType<CollectionInfoView>().gameObject.SetActive(false);
		this.blackCover.gameObject.SetActive(false);
		this.storyDisplayView.gameObject.SetActive(false);
		this.bounusView.gameObject.SetActive(false);

		// チュートリアル開始
		if (!Settings.HasFinishedTutorial())
		{
			tutorialView.ShowWithAnimation();
			// The tutorial flag is stored as soon as the tutorial starts, so it is not shown again
			// even if the app closes partway through.
			Settings.SetFinishedTutorial();
		}
	}

	private void OnApplicationPause(bool pauseStatus) {

		// ポーズ中になったら⇒ゲームデータはセーブする
		if (pauseStatus)
		{
			// Pausing saves the generator and then the player. The generator's save goes through
			// GeneratorData.Save, which stamps the current time.
			collectionGenerator.SaveGeneratorData();
			Player.SavePlayer(player);
		}
		// ポーズが解除されたら最新データに
		else
		{
			// On resume the saved state is advanced to now, so time spent paused counts toward
			// growth, levels and power-up count.
			var generatorData = GeneratorData.HasSaveData()
				? GeneratorData.CalculateCurrentData(GeneratorData.Load(), DateTime.Now)
				: GeneratorData.Default(DateTime.Now, FindObjectsOfType<CollectionGeneratingSpot>().Select(it => it.Id).ToList());
			// The generator is reset before the recomputed data is loaded, so the loaded data is
			// applied to a cleared generator.
			collectionGenerator.Reset();
			collectionGenerator.LoadGeneratorData(generatorData);
		}
	}

	/// <summary>
	/// Applies the fever changes, waits FeverModeDuration, then undoes each change. The objects in
	/// hidingObjectsAtFever are hidden during fever and shown afterwards, and those in
	/// appearingObjectsAtFever do the opposite.
	/// </summary>
	private IEnumerator FeverModeCoroutine()
	{
		var bgmManager = FindObjectOfType<BgmManager>();
		bgmManager.PlayFeverMode();

		// フィーバー開始
		collectionGenerator.StartFeverMode();

		this.baseUi.gameObject.SetActive(false);
		FindObjectOfType<Background>().ShowFeverBackground();

		foreach (var hidingObject in hidingObjectsAtFever)
		{
			hidingObject.Hide();
		}

		foreach (var appearingObject in appearingObjectsAtFever)
		{
			appearingObject.Show();
		}

		IsFeverMode = true;

		yield return new WaitForSeconds(FeverModeDuration);

		IsFeverMode = false;

		bgmManager.StopFeverMode();
		collectionGenerator.StopFeverMode();
		this.baseUi.gameObject.SetActive(true);
		FindObjectOfType<Background>().ShowNormalBackground();

		foreach (var hidingObject in hidingObjectsAtFever)
		{
			hidingObject.Show();
		}

		foreach (var appearingObject in appearingObjectsAtFever)
		{
			appearingObject.Hide();
		}
	}
}
