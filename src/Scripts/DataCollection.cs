/*
 * Plain serializable containers that group the references Data exposes, so the inspector shows
 * them as nested sections; none of them has behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ButtonsCollection {
	public ButtonPlay play;
	public Button settings;
	public Button scores;
	public Button exit;
	
	public Button twitter;
	public Button facebook;
	public Button vkontakte;
	public Button siteLogo;
	public Button gameLogo;

	public Button tilt;
	public Button touch;

	public Button soundOn;
	public Button soundOff;

	public Button musicOn;
	public Button musicOff;

	public Button graphicsHigh;
	public Button graphicsLow;

	public Button ok;
	public Button cancel;
	public Button okWhite;
	public Button cancelWhite;
	public Button defaultBtn;

	public Button yes;
	public Button no;


	public Switcher today;
	public Switcher month;
	public Switcher allTime;
	public Button send;
	public Button sendDisabled;
	public Button back;
	public Button resume;
	public Button mainMenu;

	public Slider sensSlider;

	public ScrollingList scoreList;
}

[System.Serializable]
public class ImageCollection {
	public Pixel whitePix;
	public Image blackPix;

	public Image screenGrad;

	public Image controls;
	public Image audio;
	public Image graphics;
	public Image sensivity;

	public Image gameLogo;
	public Image siteLogo;

	public Image scoreListBorder;
	public Image scoreHeader;
	public Image yourBestScore;
	public Image share;
	public TextLable mainScore;
	public Image bestScore;
	public TextLable mainBest;
	public PlayerNameField scorePlayerName;
	public TextLable label;
	public Image sendDisabled;
	public Image nameConfirm;
	public Image nameConfirmBg;
	
	public Indicator sendIndicator;
	public Image uploadingWindow;
	public Image uploading;
	public Image uploadingComp;
	public Image uploadingFail;

	public Image yourScore;
	public Image score;
	public Image name;
	public Image best;
	public Image last;
	public Image followUs;

	public Image pause;
	public Image quitMainMenu;
	
	public Image exit;
	public Image exitBlur;
	public Image exitLine;
	
}

[System.Serializable]
public class DesignCollection {
	
	
}

[System.Serializable]
public class Fonts {
	public Font normal;
	public Font semiBold;

	

}

[System.Serializable]
public class SoundCollection {
	public AudioClip crash;
	public AudioClip menuSwoosh;
	public AudioClip stormTheme01;
	public AudioClip rocketExplosion;
	public AudioClip laserExplosion;
	

}
