/*
 * Runs an NPC conversation in a Unity UI: a manager holds dialogs, each split into stages that
 * show numbered player choices and map each choice to NPC response lines and a next stage. Awake
 * copies inspector references into static fields so the nested Dialog and DialogStage classes can
 * reach the window, the response Text and the option slots. StartDialog picks a dialog by name,
 * sets up stage 0 and types the NPC text out letter by letter. A button calls SendPlayerMessage,
 * which forwards the choice to the current stage, and that stage either ends the dialog or shows
 * replies and moves on, with stage id 10 meaning the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, and DialogStage uses it to start coroutines because the nested classes are not
    /// MonoBehaviours.
    /// </summary>
    public static DialogManager s_manager;

    public static bool s_inDialog;

    public string playerName;
    public static GameObject s_dialogWindow;
    public GameObject setDialogWindow;

    public static Dialog s_currentDialog;
    public List<Dialog> dialogs;

    public static List<TextArea> s_playerOptions;
    public List<TextArea> setPlayerOptions;

    public Text npcName;
    public static Text s_npcResponse;
    public Text setNpcResponse;

    public static PlayerOption s_option;

    /// <summary>
    /// The static copies must be assigned before StartDialog runs, since Dialog.StartDialog and
    /// SetUpStage read s_npcResponse and s_playerOptions directly.
    /// </summary>
    private void Awake()
    {
        s_manager = this;
        s_dialogWindow = setDialogWindow;
        s_npcResponse = setNpcResponse;

        s_playerOptions = setPlayerOptions;

        s_dialogWindow.SetActive(false);

        StartDialog("Mikko");
    }

    /// <summary>
    /// id is the pressed option's id, and only the stage whose stageId equals currentStage handles
    /// it, so if none matches nothing happens.
    /// </summary>
    public void SendPlayerMessage(int id)
    {
        Debug.Log("Pressed button " + id);

        foreach (var stage in s_currentDialog.stages)
        {
            if (stage.stageId == s_currentDialog.currentStage)
            {
                stage.SendMessage(id);
                break;
            }
        }
    }

    /// <summary>
    /// The loop has no break, so every dialog with this name is started. If no name matches, the
    /// window is still shown and s_currentDialog keeps its earlier value.
    /// </summary>
    public void StartDialog(string name)
    {
        if (dialogs.Count == 0) return;

        s_dialogWindow.SetActive(true);

        foreach (Dialog dialog in dialogs)
        {
            if (dialog.dialogPersonName == name)
            {
                s_inDialog = true;

                s_currentDialog = dialog;

                npcName.text = dialog.dialogPersonName;

                dialog.StartDialog(dialog.dialogPersonName);

                SlowNpcText();
            }
        }
    }

    /// <summary>
    /// The coroutine is started by its string name, so this string must match the PlayNpcText
    /// method name exactly.
    /// </summary>
    public void SlowNpcText()
    {
        if (s_currentDialog != null)
        StartCoroutine("PlayNpcText");
    }

    public void PlayPlayerText(int id)
    {
        if(s_currentDialog != null)
            StartCoroutine("SlowPlayerText", id);
    }

    /// <summary>
    /// Shows the chosen option's message from s_option under the player's name at 0.1 s per
    /// character, so a 20-character line takes 2 s plus the final 1 s wait.
    /// </summary>
    IEnumerator SlowPlayerText(int id)
    {
        npcName.text = playerName;

        s_npcResponse.text = s_option.playerMessage;
        char[] textChars = s_npcResponse.text.ToCharArray();
        s_npcResponse.text = string.Empty;
        
        foreach (char character in textChars)
        {
            yield return new WaitForSeconds(.1f);

            s_npcResponse.text += character;
        }

        yield return new WaitForSeconds(1);
    }

    /// <summary>
    /// Reads the text already placed in s_npcResponse once and clears it, so that text must be set
    /// before the coroutine starts. Option slots are hidden while it types at 0.05 s per character
    /// (40 characters take 2 s), then only slots whose id matches an option of the current stage
    /// are shown.
    /// </summary>
    IEnumerator PlayNpcText()
    {
        foreach (var stage in s_currentDialog.stages)
        {
            if (stage.stageId == s_currentDialog.currentStage)
            {
                foreach (var area in s_playerOptions)
                {
                    area.textArea.transform.parent.gameObject.SetActive(false);
                }
            }
        }
        
        char[] textChars = s_npcResponse.text.ToCharArray();
        s_npcResponse.text = string.Empty;

        npcName.text = s_currentDialog.dialogPersonName;

        foreach (char character in textChars)
        {
            yield return new WaitForSeconds(.05f);

            s_npcResponse.text += character;
        }

        foreach (var stage in s_currentDialog.stages)
        {
            if (stage.stageId == s_currentDialog.currentStage)
            {
                foreach (var option in stage.playerOptions)
                {
                    foreach (var area in s_playerOptions)
                    {
                        if (area.id == option.id)
                        {
                            area.textArea.transform.parent.gameObject.SetActive(true);
                        }
                    }
                }
            }
        }
    }

    [System.Serializable]
    public class Dialog
    {
        public string dialogPersonName;
        public string startResponse;

        public int currentStage;

        public List<DialogStage> stages;

        List<TextArea> playerOptions;

        Text responseText;

        /// <summary>
        /// The name argument is unused. The opening line is written to the shared Text before stage
        /// 0 is set up, so PlayNpcText can type it out.
        /// </summary>
        public void StartDialog(string name)
        {
            s_npcResponse.text = startResponse;
            playerOptions = s_playerOptions;
            responseText = s_npcResponse;

            ChangeStage(0);
        }

        /// <summary>
        /// Works on the static current dialog rather than this instance, so it needs
        /// s_currentDialog set. It restores startResponse and stage 0 for the next start.
        /// </summary>
        public void EndDialog()
        {
            s_inDialog = false;

            s_npcResponse.text = s_currentDialog.startResponse;

            s_currentDialog.currentStage = 0;

            s_currentDialog = null;

            s_dialogWindow.SetActive(false);
        }

        /// <summary>
        /// An id of 10 ends the dialog. Any other id changes currentStage only if a stage with that
        /// id exists.
        /// </summary>
        public void ChangeStage(int id)
        {
            if(id == 10)
            {
                s_currentDialog.EndDialog();
                return;
            }

            foreach (var stage in stages)
            {
                if (stage.stageId == id)
                {
                    currentStage = id;

                    stage.SetUpStage();
                }
            }
        }
    }

    [System.Serializable]
    public class TextArea
    {
        public int id;

        /// <summary>
        /// Set in SetUpStage to the stage that last wrote this slot's text.
        /// </summary>
        public int lastUpdateStage;

        public Text textArea;
    }

    [System.Serializable]
    public class DialogStage
    {
        public int stageId;

        public List<PlayerOption> playerOptions;

        public List<Response> responses;

        /// <summary>
        /// Pairs each UI slot with the option of equal id: the option takes the slot's Text and
        /// writes its playerMessage there, while unmatched slots keep their old text.
        /// </summary>
        public void SetUpStage()
        {
            foreach (var area in s_playerOptions)
            {
                foreach (var option in playerOptions)
                {
                    if (area.id == option.id)
                    {
                        area.lastUpdateStage = DialogManager.s_currentDialog.currentStage;
                        option.textArea = area.textArea;
                        option.textArea.text = option.playerMessage;
                    }
                }
            }
        }

        public void SendMessage(int id)
        {
            foreach (var option in playerOptions)
            {
                if (id == option.id)
                {
                    s_option = option;
                }
            }

            foreach (var response in responses)
            {
                // The pressed option's response leading to 10 closes the window and stops the scan,
                // and s_option is cleared so no reply stays selected.
                if (response.id == id && response.goToStage == 10)
                {
                    s_currentDialog.EndDialog();
                    s_option = null;
                    break;
                }

                if (response.id == id)
                {
                    // StartCoroutine runs PlayNpcText up to its first yield at once, so each
                    // coroutine reads the line just assigned before the next pass overwrites it.
                    for (int i = 0; i < response.responseMessages.Length; i++)
                    {
                        s_npcResponse.text = response.responseMessages[i];
                        s_manager.SlowNpcText();
                    }

                    s_currentDialog.ChangeStage(response.goToStage);
                }
            }
        }
    }

    [System.Serializable]
    public class PlayerOption
    {
        public int id;

        /// <summary>
        /// Filled by SetUpStage with the Text of the slot that has the same id.
        /// </summary>
        public Text textArea;

        public string playerMessage;
    }

    [System.Serializable]
    public class Response
    {
        /// <summary>
        /// Matches the id of the PlayerOption this response answers.
        /// </summary>
        public int id;

        public int goToStage;

        public Text textArea;

        public string[] responseMessages;
    }
}
