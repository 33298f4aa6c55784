/*
 * Builds dialog records from XML node results. Each child tag becomes one dialog action, in the
 * order the node result yields them, and the Type tag sets the dialog's type. JSON loading reads
 * only the shared Id and Name, because DeserializeVirt is empty, so DialogActionList stays null
 * unless Read is called. The concrete action types are stored in one list typed by the empty
 * DialogAction class.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DataBaseLib
{
    public class DialogAction
    {
    }

    public class DialogTable : DataBaseTable, IXmlNodeResultReader
    {
        private const string DialogPhraseListParam = "DialogPhraseList";
        private const string TypeParam = "Type";

        public List<DialogAction> DialogActionList;
        public DialogType Type;

        public override void DeserializeVirt(Dictionary<string, object> dict)
        {
        }

        public void Read(XmlNodeResult xmlNodeResult)
        {
            ReadXmlNodeResultBase(xmlNodeResult);
            // Type is read up front here, so the loop below skips its tag.
            Type = (DialogType)xmlNodeResult.Get(TypeParam).GetValueInt();
            DialogActionList = new List<DialogAction>();
            // The action list keeps the iteration order of ValueDict, so dialog steps run in that
            // order.
            foreach (KeyValuePair<string, XmlNodeResult> tagResultKvp in xmlNodeResult.ValueDict)
            {
                string tag = tagResultKvp.Key;
                XmlNodeResult tagResult = tagResultKvp.Value;

                try
                {                       
                    if (tag == TypeParam)
                    {
                        continue;
                    }
                    // Each recognised tag creates its action, lets that action read its own node,
                    // appends it, and moves to the next tag.
                    if (tag == "SetActive")
                    {
                        var dialogAction = new SetActiveDialogAction();
                        dialogAction.Read(tagResult);
                        DialogActionList.Add(dialogAction);
                        continue;
                    }
                    if (tag == "StartAnimation")
                    {
                        var dialogAction = new StartAnimationDialogAction();
                        dialogAction.Read(tagResult);
                        DialogActionList.Add(dialogAction);
                        continue;
                    }
                    if (tag == "Pause")
                    {
                        var dialogAction = new PauseDialogAction();
                        dialogAction.Read(tagResult);
                        DialogActionList.Add(dialogAction);
                        continue;
                    }
                    if (tag == "PlaySound")
                    {
                        var dialogAction = new PlaySoundDialogAction();
                        dialogAction.Read(tagResult);
                        DialogActionList.Add(dialogAction);
                        continue;
                    }
                    if (tag == "PlayMusic")
                    {
                        var dialogAction = new PlayMusicDialogAction();
                        dialogAction.Read(tagResult);
                        DialogActionList.Add(dialogAction);
                        continue;
                    }
                    if (tag == "SetMusicVolume")
                    {
                        var dialogAction = new SetMusicVolumeDialogAction();
                        dialogAction.Read(tagResult);
                        DialogActionList.Add(dialogAction);
                        continue;
                    }
                    if (tag == "Phrase")
                    {
                        var dialogAction = new PhraseDialogAction();
                        dialogAction.Read(tagResult);
                        DialogActionList.Add(dialogAction);
                        continue;
                    }
                    // Unrecognised tags are logged as errors and skipped, so the rest of the
                    // dialog still loads.
                    Debug.LogError($"Dialog unknown tag '{tag}'");
                }
                catch (System.Exception e)
                {
                    // On failure, logs every key and string value of the node that broke before
                    // the exception is rethrown, which shows which data caused it.
                    foreach (KeyValuePair<string, XmlNodeResult> pair in tagResult.ValueDict)
                    {
                        Debug.Log(pair.Key + "=" + pair.Value.ValueString);
                    }

                    throw e;
                }
            }
        }
    }
}
