/*
 * Keeps one shared manager that shows and hides a fixed set of popup frames, which it finds by
 * name in the scene. Awake registers the first instance, broadcasts the GUI camera to child
 * objects and caches the frames; callers then reach the manager through the static instance. Each
 * message method dismisses the waiting popup before filling and showing the message popup. The IAP
 * waiting popup starts a coroutine that counts frame time and, unless a dismiss clears waitTimeOut
 * first, swaps the waiting popup for an error message. confirmationAction holds the action from
 * the most recent confirmation request.
 */
using UnityEngine;
using System.Collections;
 
public class PopUpManager : MonoBehaviour {
	
	public AudioClip audioClick;
	public AudioClip audioBack;
	
	public Camera GUICamera;
   
   private PopUpFrame waitingPopUp;
   private PopUpFrame confirmationPopUp;
   private PopUpFrame messagePopUp;
   private PopUpFrame notEnoughCash;
   private PopUpFrame confirmationPurchasePopUp;
   private PopUpFrame feedbackPopUp;
   
   public PopUpFrame curFrame;
   
   public static PopUpManager instance;
   /// <summary>
   /// True only on the object that set instance, so OnDestroy clears the static reference only when
   /// the registered manager goes away.
   /// </summary>
   private bool bInstance = false;
   
   public ConfirmationAction confirmationAction;
   
   private bool waitTimeOut;
   
   public GameObject freeButton;
   
   [SerializeField]
   private FeedbackPopup feedbackPopup;
   
    public bool onScreen;
	
	public void PlayClickSound (){
		AudioManager.instance.Play(audioClick);
	}
	
	public void PlayBackSound (){
		AudioManager.instance.Play(audioBack);
	}
	
	// Use this for initialization
	void Awake () {
      if(instance == null)
      {
         instance = this;
         bInstance = true;
         
         if(GUICamera != null)
         {
            gameObject.BroadcastMessage("SetCamera", GUICamera);
         }
         if (Constants.VERSION == Constants.VERSIONS.ANDROID && freeButton != null)
         {
            freeButton.SetActive (false);
         }
      }
      else
      {
         // Only this component is destroyed, not its GameObject; the return skips the frame
         // lookups.
         Destroy(this);
         return;
      }
      
      // These four frames are used without null checks, so if one is missing, GetComponent is
      // called on a null result and throws a NullReferenceException.
      waitingPopUp = GameObject.Find("WaitingPopUp").GetComponent<PopUpFrame>();
      confirmationPopUp = GameObject.Find("ConfirmationPopUp").GetComponent<PopUpFrame>();
      confirmationPopUp.useBlackScreen = true;
      messagePopUp = GameObject.Find("MessagePopUp").GetComponent<PopUpFrame>();
      notEnoughCash = GameObject.Find("NotEnoughCash").GetComponent<PopUpFrame>();
      
      // The feedback and purchase popups are optional; ShowConfirmationPurchasePopUp returns early
      // when its frame was not found.
      if (GameObject.Find("FeedbackPopup") != null){
        feedbackPopUp = GameObject.Find("FeedbackPopup").GetComponent<PopUpFrame>();
      }
      
      if(GameObject.Find("ConfirmationPurchasePopUp") != null) {
         confirmationPurchasePopUp = GameObject.Find("ConfirmationPurchasePopUp").GetComponent<PopUpFrame>();
      }
	}
   
   void Start ()
   {
      if(GUICamera != null)
      {
         gameObject.BroadcastMessage("SetCamera", GUICamera);
      }
   }
   
   public void BringIn(PopUpFrame popUp)
   {      
      popUp.OnSelect();
   }
   
   public void Dismiss()
   {
      // The waiting popup cannot be closed through this overload; it needs Dismiss(popUp) or
      // DismissWaiting.
      if(curFrame == waitingPopUp)
         return;
      
      Dismiss(curFrame);
   }
   
   public void Dismiss(PopUpFrame popUp)
   {
      // Dismissing any popup, not only the waiting one, clears waitTimeOut and so stops a pending
      // timeout without showing its error.
      waitTimeOut = false;
      
      popUp.OnDismiss();
   }
   
   public void WaitingPopUpIAP(string message)
   {
      WaitingPopUpIAP(message, Strings.IAP_FAIL, 60);
   }
   
   public void WaitingPopUpIAP(string message, string errorMessage, float time)
   {
      waitingPopUp.CreatePopUpButtons(" ", message, 200, 0, 0);
      BringIn(waitingPopUp);
      // timer is a shared field, reset so each call counts from zero.
      timer = 0;
      waitTimeOut = true;
      StartCoroutine(DismissWaitingCoroutine(time, errorMessage));
   }
   
   float timer = 0;
   IEnumerator DismissWaitingCoroutine(float time, string error)
   {
      // Ends when the scaled frame time reaches the limit or when a dismiss clears waitTimeOut.
      while(timer < time && waitTimeOut)
      {
         timer += Time.deltaTime;
         yield return null;
      }
      
      timer = 0;
      
      // Only a real timeout reaches this branch. For example, with time 60 and no dismiss, the
      // error is shown after about 60 seconds, and ShowMessage then dismisses the waiting popup.
      if(waitTimeOut)
      {
         WaitingPopUpIAPDismiss(error);
      }
      
      waitTimeOut = false;
      
      yield break;
   }
   
   public void WaitingPopUpIAPDismiss(string error)
   {
      ShowMessage(error);
   }
   
   public void MovePopup(PopUpFrame popUp, Vector3 newPosition)
   {
      popUp.MovePopUp(newPosition);
   }
   
   public void WaitingPopUp(string message)
   {
      waitingPopUp.CreatePopUpButtons(" ", message, 200, 0, 0);
      BringIn(waitingPopUp);
   }
   
   public void WaitingPopUp(string message, float width, float textOffset)
   {
      waitingPopUp.CreatePopUpButtons(" ", message, width, textOffset, 0);
      BringIn(waitingPopUp);
   }
   
   public void ShowMessage(string message)
   {
      // Width grows with screen height: 900 gives 1200, 700 gives 600, and 600 or less keeps 200.
      float width = 200;
      
      float height = Screen.height;
      
      if(height > 800)
      {
         width *= 6;
      }
      else if(height > 600)
      {
         width *= 3;
      }
      
      Dismiss(waitingPopUp);
      
      messagePopUp.CreatePopUpButtons(" ", message, width, 0, 0);
      BringIn(messagePopUp);
   }
   
   public void ShowMessage(string[] message)
   {
      Dismiss(waitingPopUp);
      
      // Element 0 is the title and element 1 is the text, so the array needs at least two entries.
      messagePopUp.CreatePopUpButtons(message[0], message[1], 200, 0, 0);
      BringIn(messagePopUp);
   }
   
   public void ShowMessage(string message, int width, float textOffset)
   {
      Dismiss(waitingPopUp);
      
      messagePopUp.CreatePopUpButtons(" ", message, width, textOffset, 0);
      BringIn(messagePopUp);
   }
   
   public void ShowMessageWithAction(string message, ConfirmationAction action)
   {
      Dismiss(waitingPopUp);
      
      messagePopUp.CreatePopUpButtons(" ", message, 200, 0, action);
      BringIn(messagePopUp);
   }
   
   public void DismissWaiting()
   {
      waitTimeOut = false;
      waitingPopUp.OnDismiss();
   }
   
   public void ShowConfirmation(ConfirmationAction action)
   {
      confirmationAction = action;
      // Resetting confirmed stops the previous answer from carrying over into the new
      // confirmation.
      confirmationPopUp.confirmed = false;
      confirmationPopUp.CreatePopUpButtons(confirmationAction.title, confirmationAction.text, 200, 0, 0);
      BringIn(confirmationPopUp);
   }
   
   public void ShowConfirmationPurchasePopUp(int price, bool isGold, ConfirmationAction action)
   {
      if(confirmationPurchasePopUp == null)
         return;
         
      confirmationAction = action;
      confirmationPurchasePopUp.confirmed = false;
      confirmationPurchasePopUp.CreatePopUpButtons(confirmationAction.title, confirmationAction.text, 200, 0, 0);
      if (isGold)
      {
         // The price is followed by '#' when isGold is true and by '@' otherwise.
         confirmationPurchasePopUp.buyText.Text = Strings.POPUP_BUY + " " + price + "#";
      }else{
         confirmationPurchasePopUp.buyText.Text = Strings.POPUP_BUY + " " + price + "@";
      }
      BringIn(confirmationPurchasePopUp);
   }
   
   public void NotEnoughGoldPopUp()
   {
      // Width follows screen height: 900 gives 1100, 700 gives 800, and otherwise it stays 100. It
      // is used only in the purchase branch.
      float width = 100;
      
      float height = Screen.height;
      
      if(height > 800)
      {
         width *= 11;
      }
      else if(height > 600)
      {
         width *= 8;
      }
      
      // Falls back to a plain message when IAP is locked or disabled. The crystals version checks
      // only the unlocked flag.
      if(!IAPManager.instance.unlocked || Constants.NO_IAP)
      {
         instance.ShowMessage(Strings.GOLD_NOTENOUGH);
      }
      else
      {
         notEnoughCash.CreatePopUpButtons(" ", Strings.GOLD_NOTENOUGH+Strings.BUY_MORE, width, 0, 0);
         // Calling OnSelect directly has the same effect as BringIn, which does nothing more.
         notEnoughCash.OnSelect();
      }
   }
   
   public void NotEnoughCrystalsPopUp()
   {
      float width = 100;
      
      float height = Screen.height;
      
      if(height > 800)
      {
         width *= 11;
      }
      else if(height > 600)
      {
         width *= 8;
      }
      
      if(!IAPManager.instance.unlocked)
      {
         instance.ShowMessage(Strings.CRYSTALS_NOTENOUGH);
      }
      else
      {
         notEnoughCash.CreatePopUpButtons(" ", Strings.CRYSTALS_NOTENOUGH+Strings.BUY_MORE, width, 0, 0);
         notEnoughCash.OnSelect();
      }
   }
   
   void OnDestroy ()
   {
      if(bInstance)
         instance = null;
   }

}
