/*
 * Holds a fixed key-to-translation table for on-screen texts and returns the text for the current
 * language. Awake fills two parallel arrays: a key in text_value and a pipe-separated entry in
 * text_translation at the same index. translateNow finds the key and picks the field at
 * mainBoard.gameSettings.langIndex. TextLanguage calls translateNow from its Start and OnEnable
 * with its GameObject name as the key and its TextMesh's current text as the fallback, so an
 * object's name must match a key exactly to be translated. The language index is read on every
 * call, so re-enabling a label picks up a changed language.
 */
using UnityEngine;

public class TextDictionary : MonoBehaviour
{
	/// <summary>
	/// Provides gameSettings.langIndex to translateNow. Awake looks it up by name when the
	/// Inspector leaves it empty.
	/// </summary>
	public MainBoard mainBoard;
	//Default Text
	private string[] text_value = new string[100];
	//Translate Text
	private string[] text_translation = new string[100];
	// Use this for initialization
	void Awake ()
	{
		// Resolved in Awake so the reference exists before the Start-time translateNow calls that
		// read the language index.
		if (mainBoard == null) {
			// GameObject.Find only matches active objects, and the name must be exactly
			// "mainBoard".
			mainBoard = GameObject.Find ("mainBoard").GetComponent<MainBoard> ();
		}
		//Use KR for Korean
		//Use JP for Japanise
		//Use FR for French
		//Use ES for Spanish
		int i = 0;
		// Each entry writes the key and its translation at the same index i, then increments i,
		// which keeps the two arrays aligned. Both arrays have 100 slots, so adding entries past
		// that throws IndexOutOfRangeException here in Awake.
		text_value [i] = "textCongratulations";
		// Fields are split on '|' and picked by position: field 0 English, 1 Mongolian, 2 Russian,
		// 3 Chinese, then the codes listed in the comment above. With langIndex 2, this entry
		// yields "Поздравляю".
		text_translation [i] = "Congratulations|Баяр хүргэе|Поздравляю|祝贺|KR|JP|FR|ES";
		i++;
		text_value [i] = "textYouBecome";
		text_translation [i] = "You got new rank|Таны ранк ахилаа|Вы получил новый ранк|你有新的军衔|KR|JP|FR|ES";
		i++;
		text_value [i] = "textSaveAndExit";
		text_translation [i] = "Save & Exit|Хадгалж гарах|Сохр. и выйти|保存并退出|KR|JP|FR|ES";
		i++;
		text_value [i] = "textResume";
		text_translation [i] = "Resume|Үргэлжлүүлэх|Продолжит|简历|KR|JP|FR|ES";
		i++;
		text_value [i] = "textGamePause";
		text_translation [i] = "Pause|Пауз|Пауза|暂停|KR|JP|FR|ES";
		i++;
		text_value [i] = "textExitConfirmation";
		text_translation [i] = "Are you sure to end game?|Та гарахдаа итгэлтэй байна уу?|Вы уверены закончит игру?|您确定要结束游戏？|KR|JP|FR|ES";
		i++;
		text_value [i] = "textExitInformation";
		// The \n escapes become line breaks in the TextMesh. Field 3 here is the literal "CN",
		// which translateNow returns as is because it is not blank.
		text_translation [i] = "If you exit now, \n you will lose 1 life!|Та одоо гарвал нэг \n амь алдах болно.|Если вы выходите сейчас, \n потеряете 1 жизнь!|CN|KR|JP|FR|ES";
		i++;

		text_value[i] = "textCurrentDiceScore";
		text_translation[i] = "Score information|Онооны мэдээлэл|оценка|得分信息|KR|JP|FR|ES";
		i++;
		
		text_value [i] = "textEndGame";
		text_translation [i] = "End game|Гарах|Bыйти|结束比赛|KR|JP|FR|ES";
		i++;
		
		text_value[i] = "textChooseSide";
		text_translation[i] = "Choose a side|Талаа сонгоно уу|Выберите сторону|选择一个侧|KR|JP|FR|ES";
		i++;
		
		text_value[i] = "textChangeSideInformation";
		text_translation[i] = "Select a side your need|Шоог эргүүлэх талаа сонгоно уу|Выберите нужный сторону|选择一个侧面您的需要|KR|JP|FR|ES";
		i++;
		text_value [i] = "textTotalScore";
		text_translation [i] = "Total Score|Нийт Оноо|Всего оценки|你的总分|KR|JP|FR|ES";
		i++;
		text_value [i] = "textMovesMeter";
		text_translation [i] = "Moves|Нүүдэл|Ход|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textTimerMeter";
		text_translation [i] = "Timer|Хугацаа|Время|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textScoreMeter";
		text_translation [i] = "Score Meter|Онооны түвшин|Уровень оценки|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textLostGame";
		text_translation [i] = "You Lose|Та ялагдлаа|Вы проиграл|你输了|KR|JP|FR|ES";
		i++;
		text_value [i] = "textLostInformation";
		text_translation [i] = "Don't worry, \n You can beat it!|Битгий санаа зов \n Та давж л таараа!|Не волнуйтесь, \nвы можете выиграть!|别担心，你可以赢！|KR|JP|FR|ES";
		i++;
		text_value [i] = "textRestart";
		text_translation [i] = "Try again|Дахих|Повтор|重试|KR|JP|FR|ES";
		i++;
		text_value [i] = "textLeaderboard";
		text_translation [i] = "Leaderboard|Тэргүүлэгчид|Лидеры|领导者|KR|JP|FR|ES";
		i++;
		text_value [i] = "textPositionOfLeaderboard";
		text_translation [19] = "Your position at:|Таны эзэлсэн байр:|Ваша позиция в:|您在位置|KR|JP|FR|ES";
		i++;
		text_value [i] = "textRequireFB";
		text_translation [i] = "please login with Facebook|Facebook-ээрээ нэвтэрнэ үү|Пожалуйста, войдите с Facebook|请登录facebook|KR|JP|FR|ES";
		i++;
		
		// Keys from here on contain hyphens. TextLanguage looks keys up by GameObject name, so the
		// label object must carry this exact name, hyphen included.
		text_value[i] = "text-heartUp";
		text_translation[i] = "Extra life|Нэмэлт амь|Доп. жизнь |额外的生活|KR|JP|FR|ES";
		i++;
		
		text_value[i] = "text-swapSideUp";
		text_translation[i] = "Side swapper|Тал солигч|Поменять сторону|换边|KR|JP|FR|ES";
		i++;
		
		text_value[i] = "text-bombUp";
		text_translation[i] = "Dynamite|Энгийн тэслэгч|Обычный динамит|炸药|KR|JP|FR|ES";
		i++;
		
		text_value[i] = "text-bombSameUp";
		text_translation[i] = "Explode the similar|Ижлээр устгагч|Взрыв похожих |类似的爆炸|KR|JP|FR|ES";
		i++;
		
		text_value[i] = "text-bombAllUp";
		text_translation[i] = "Explode em all|Бүгдийг устгагч|Взорвать всех|爆炸时间都|KR|JP|FR|ES";
		i++;
		
		text_value[i] = "textDesc-heartUp";
		// translateNow does no substitution, so the 8 in each field is fixed text and does not
		// follow any game value.
		text_translation[i] = "You can get a daily \n free 8 lives|Та өдрийн \n 8 амь үнэгүй авах боломжтой|Вы можете получить ежедневно \n 8 бесплатный жизни |你可以得到每日8自由生活|KR|JP|FR|ES";
		i++;
		
		text_value[i] = "textDesc-swapSideUp";
		text_translation[i] = "You can change \n side of dices|Дурын шооны талыг \n солих боломжтой|Вы можете изменить \n сторону кубиками|你可以改变骰子的一面|KR|JP|FR|ES";
		i++;
		
		text_value[i] = "textDesc-bombUp";
		text_translation[i] = "You can explode around \n of selected dice|Сонгосон шооны эргэн \n тойрныг устгана|Вы можете взрывать всех \n кубиков вокруг выбранных кубика|您可以选择骰子周围爆炸|KR|JP|FR|ES";
		i++;
		
		text_value[i] = "textDesc-bombSameUp";
		text_translation[i] = "You can explode up all \n dices similar to selected one|Сонгосон шоотой ижил  \n бүх шоог устгах боломжтой|Вы можете взрывать всех \n кубиков похожи на выбранный |可以炸毁所有立方体是相似于所选择|KR|JP|FR|ES";
		i++;
		
		text_value[i] = "textDesc-bombAllUp";
		text_translation[i] = "You can explode up all dices|Та бүх шоог устгах боломжтой|Вы можете взрывать всех кубиков|您可以炸掉所有多维数据集|KR|JP|FR|ES";
		i++;
		
		text_value[i] = "textDesc-extraHeartUp";
		text_translation[i] = "Buy or get free lives \n to play Now!|Нэмэлт амь аваад \n яг одоо тоглоорой!|Получите бесплатный жизнь \n и играйте сейчас!|CN|KR|JP|FR|ES";
		i++;
		text_value[i] = "textDesc-extraTimeUp";
		text_translation[i] = "Get more time \n to continue!|Нэмэлт цаг аваад \n үргэлжлүүлээрэй!|Получите доп. время, \n и продолжите! |CN|KR|JP|FR|ES";
		i++;
		text_value[i] = "textDesc-extraMoveUp";
		text_translation[i] = "Get more move \n to continue!|Нэмэлт нүүдэл аваад \n үргэлжлүүлээрэй!|Получите доп. ход, \n и продолжите!|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textOutOfLife";
		text_translation [i] = "Out of life!|Амь дууслаа|Нет жизнь!|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textOutOfLifeInformation";
		text_translation [i] = "You can get daily 8 lives \n on next day. Or ...|Та өдөр тутмын 8 амь \n авах боломжтой, Эсвэл...!|Вы можете ждать до \n ежедневный 8 жизнь. или ...|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textYourScore";
		text_translation [i] = "Your score:|Таны оноо:|Ваша оценка|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textLevelName";
		text_translation [i] = "Level|Үе -|Уровень|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textGameTarget";
		text_translation [i] = "target to complete:|Даалгавар:|Цель для завершения|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textPlayLevel";
		text_translation [i] = "Play|Тоглох|Играть|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textWeaponLocked";
		text_translation [i] = "Weapon is Locked!|Зэвсэг түгжээтэй байна!|Оружие заблокирован!|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textWeaponLockedInformation";
		text_translation [i] = "Keep playing. \n It will unlocked exactly ...|Та тоглосоор байгаарай \n Нээгдэж л таараа...!|Продолжайте играть. \n Это будет разблокирован точно ...|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textOk";
		text_translation [i] = "Ok|За|Хорошо|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textItemUpCongratulations";
		text_translation [i] = "Congratulations!|Баяр хүргэе!|Поздравляю!|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textLevelCompleted";
		text_translation [i] = "Level Completed!|Даалгавар биелэгдлээ!|Миссия выполнена!|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textWonScore";
		text_translation [i] = "Score:|Оноо:|Оценка:|CN|KR|JP|FR|ES";
		i++;

		// This entry and "textRestart" share the Russian and Chinese texts but are separate keys,
		// so each label resolves on its own.
		text_value[i] = "textPlayAgain";
		text_translation[i] = "Play again|Дахин тоглох|Повтор|重试|KR|JP|FR|ES";
		i++;

		text_value [i] = "textNextLevel";
		text_translation [i] = "Next|Дараагийх|Далее|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textTimeUpGame";
		text_translation [i] = "Time up!|Цаг дууслаа!|Время вышло!|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textTimeUpInformation";
		text_translation [i] = "Play as fast as you can \n to beat it. Or...|Хугацаандаа амжиж \n тоглоод ялаарай. Эсвэл...|Играйте как можно быстрее. Или...|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textTimeIsUp";
		text_translation [i] = "Time is up!|Цаг дууслаа!|Время вышло!|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textOutOfCoin";
		text_translation [i] = "Not enough coin!|Зоос хүрэлцэхгүй байна!|Не хватает монет!|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textOutOfCoinInformation";
		text_translation [i] = "Keep playing, to get \n more coins.|Илүү их зоос цуглуулахын \n тулд тоглосоор байгаарай.|Продолжайте играть чтобы \n собрать много монет. |CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textItemUnlockedCongratulations";
		text_translation [i] = "Unlocked new weapon!|Шинэ зэвсэг нээгдлээ!|Разблокирован новое оружие!|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textOutOfMove";
		text_translation [i] = "Out of move!|Нүүдэл дууслаа!|Нет ход!|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textOutOfMoveInformation";
		text_translation [i] = "Don't worry, \n You can beat it!|Битгий санаа зов \n Та давж л таараа!|Не волнуйтесь, \n Вы можете победить!|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textTargetScore";
		text_translation [i] = "target score:|цуглуулах оноо:|целевая оценка:|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textTargetCombo";
		text_translation [i] = "target combo:|цуглуулах комбо:|целевое комбо:|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textLoading";
		text_translation [i] = "Loading|Ачаалж байна|Загрузка|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textGameExitConfirmation";
		text_translation [i] = "Are you sure \n to exit?|Та гарахдаа \n итгэлтэй байна уу?|Вы уверены выйти?|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textSettings";
		text_translation [i] = "Settings|Тохиргоо|Настройки|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textLanguage";
		text_translation [i] = "Language|Хэл|Язык|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textSound";
		text_translation [i] = "Sound|Дуу|Звук|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textVibration";
		text_translation [i] = "Vibration|Вибраци|Вибрация|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textSave";
		text_translation [i] = "Save|Хадгалах|Сохранить|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textTap2Play";
		text_translation [i] = "Tap to Play|Товшино уу|Нажмите, чтобы играть|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textItemUpDaily8Life";
		text_translation [i] = "Daily +8 Life!|Өдрийн +8 Амь!|Ежедневный +8 Жизнь!|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textItemUpExtraHeart";
		text_translation [i] = "Extra Life!|Нэмэлт Амь!|Доп. Жизнь!|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textItemUpExtraTime";
		text_translation [i] = "Extra Time!|Нэмэлт Цаг!|Доп. Время|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textItemUpExtraMove";
		text_translation [i] = "Extra Move!|Нэмэлт Нүүдэл!|Доп. Ход!|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textItemUpExtraCoin";
		text_translation [i] = "Extra Coins!|Нэмэлт Зоос!|Доп. Монет!|CN|KR|JP|FR|ES";
		i++;
		// Fields 1 and 2 repeat the wording of textItemUpExtraCoin; only the key tells the two
		// entries apart.
		text_value [i] = "textRewardedFromOfferwall";
		text_translation [i] = "Rewarded!|Нэмэлт Зоос!|Доп. Монет!|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textFBConnected";
		text_translation [i] = "Successfuly connected \n to Facebook!|Facebook-д амжилттай \n холбогдлоо!|Успешно подключен к Facebook!|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textFBSentInvitation";
		text_translation [i] = "Invitation \n succesfully sent!|Урилга амжилттай \n илгээгдлээ!|Приглашение отправлено успешно!|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textWarning";
		text_translation [i] = "Warning!|Анхаар!|Внимание!|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textNoInternetToWatchVideo";
		text_translation [i] = "Please connect to internet\n to watch a video!\n or Video not available|Видео үзэхийн тулд \n интернэтэд холбоно уу! \n эсвэл Видео алга байна!|Пожалуйста, подключиться к \n Интернету, чтобы посмотреть видео! \n или видео не доступен|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textNoInternetConnection";
		text_translation [i] = "Internet connection\n is required!|Интернэтэд холбоно уу!|Подключите в Интернет|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textNoReward";
		text_translation [i] = "Sorry no rewards! \n watch video completely|Шагнал олгогдсонгүй, \n Видеог бүтэн үзнэ үү!|К сожалению нет награды! \n посмотрите видео полностью|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textNoReward_onOfferWall";
		text_translation [i] = "Sorry no rewards!|Шагнал авах нөхцөл \n хангагдсангүй!|К сожалению нет награды!|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textNoInternetToOpenStore";
		text_translation [i] = "Please connect to internet\n to open Store!\n or Store not available|Дэлгүүр нээхийн тулд \n интернэтэд холбоно уу! \n эсвэл Дэлгүүр хаалттай байна!|Пожалуйста, подключиться к \n Интернету, чтобы открыть магазин! \n или магазин не доступен|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textBasicTutorMode";
		// The curly quotes are part of the English text and are returned unchanged; they need no
		// escaping inside a C# string.
		text_translation [i] = "This is “countdown timer” \n for the current level and it \n can be a “move counter” \n in some levels.|Та энэ цагийг явж дуусахаас \n өмнө амжиж даалгавараа \n гүйцээсэн байх ёстой. \n Зарим үе дээр цагны оронд \n нүүдэл тоолох болно.|Успеете вовремя показанных \n на рисунок, иногда вместо \n этого будет показан ход|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textBasicTutorScore";
		text_translation [i] = "This is your score meter \n for current level. It will \n show you how many stars \n you have collected.|Таны авсан оноог хэмжих \n бөгөөд энэ үе дээр хэдэн \n од цуглуулж чадсанаа \n харах боломжтой.|Вы можете получить до трех \n звездочик, зависимая получених \n оценков вовремя игр|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textBasicTutorTarget";
		// Each \n\n yields an empty line between paragraphs. The whole field, with all its breaks,
		// is returned as one string.
		text_translation [i] = "Here is the level target. \n You must complete all targets. \n Sometimes targets will be \n  different in based on levels. \n\n  There is 3 types of targets: \n  1. Dice collect \n 2. Score collect \n 3. Combo construct.|Тухайн үе дээр заавал биелүүлэх \n ёстой даалгаварыг харуулж байна. \n ямар үе гэдгээс хамаарч даалгавар \n өөр өөр байх болно. \n\n Нийт 3 төрлийн даалгавар байна: \n 1. Шоо цуглуулах \n 2. Оноо цуглуулах \n 3. Комбо угсрах|Здесь находиться миссий который \n вы должен выполнять \n чтобы выиграть игру. \n\n Ест 3 разных миссий: \n 1. Кубики \n 2. Оценки \n 3. Комбо|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textBasicTutorWeapon";
		text_translation [i] = "These are “special weapons”, \n  which helps you to clear \n the level. You can buy the \n weapons by your collected \n “Coins” anytime|Эдгээр зэвсэгүүд нь танд \n хэцүү үеийг давахад туслах \n бөгөөд та хүссэн үедээ өөрийн \n цуглуулсан зоосоор \n худалдан авах боломжтой.|Эти оружи поможет вам \n решить трудных момент. \n Можете купить по монетам.|CN|KR|JP|FR|ES";
		i++;
		text_value [i] = "textBasicTutorCompleted";
		text_translation [i] = "Congratulations! \n\n You passed all tutorials. \n Now begins real game... \n Goodluck.|Баяр хүргэе! \n\n Та сургалтыг давж чадлаа. \n Одоо жинхэнэ тоглоом эхлэж байна... \n Амжилт хүсье!|Поздравляю! \n\n вы прошли обучение. \n Теперь начинается реальная игра. \n удачи!|CN|KR|JP|FR|ES";
		// After this last increment, i equals the number of filled slots. The remaining slots up
		// to 99 stay null in both arrays.
		i++;
	}

	/// <summary>
	/// All setup happens in Awake; Start and Update do nothing.
	/// </summary>
	void Start ()
	{
		
	}

	void Update ()
	{
	}

	/// <summary>
	/// Returns the text for key p_findText in the current language, or p_defaultText when the key
	/// is not in the table. langIndex is read on each call and must be below the number of fields
	/// in the found entry, or indexing the Split result throws IndexOutOfRangeException.
	/// </summary>
	public string translateNow (string p_findText, string p_defaultText)
	{
		// -1 means "not found" until the scan succeeds.
		int index = -1;
		string returnText = p_defaultText;
		// Linear scan over all 100 slots, where the first equal key wins, so a repeated key would
		// shadow later entries. Unused slots hold null and never equal a non-null key.
		for (int i = 0; i < text_value.Length; i++) {
			string textValue = text_value [i];
			if (textValue == p_findText) {
				index = i;
				break;
			}
		}
		// When found, start from the whole entry, then narrow it to the language's field.
		if (index > -1) {
				returnText = text_translation [index];
				string[] splitReturn = returnText.Split ('|');
				// A blank or whitespace-only field leaves returnText as the whole pipe-separated
				// entry, not p_defaultText. For example, "textGamePause" with langIndex 1 gives
				// "Пауз".
				if (!splitReturn [mainBoard.gameSettings.langIndex].Trim ().Equals (string.Empty)) {
					// The field is returned untrimmed, so the Russian "text-heartUp" text keeps
					// its trailing space.
					returnText = splitReturn [mainBoard.gameSettings.langIndex];
				}
		}
		// Unknown keys return p_defaultText unchanged, which lets TextLanguage keep the text
		// already set on its TextMesh.
		return returnText;
	}
}
