/*
 * Fills one quest task view: title, description, progress text, a face image and a button that
 * plays the task's start step. UpdateTask reads the view's child objects by name, loads the face
 * image and sets each part's visibility from the task's completion. UpdateEmptyFace runs when the
 * image load finishes and shows the FaceEmpty placeholder only if nothing was placed in Face.
 */
using App.Core.ButtonsManager;
using App.Core.ImageManager;
using App.Core.GameObjectManager;

using UnityEngine;
using App.Controller.Quests;

namespace App.View.Screens.Quests
{
    public class QuestTask
    {
        private GameObject _clip;
        private GameObject _faceContainer;
        private QuestTaskData _data;
        private SimpleButton showButton;

        public QuestTask (GameObject clip, QuestTaskData data)
        {
            _clip = clip;
            
            _data = data;

            UpdateTask (_data);
        }

        public void UpdateTask (QuestTaskData data)
        {
            
            // Every child is looked up by name on each call, so the clip must contain all of these
            // objects.
            var textTitle = new TKText (_clip.GetChildByName ("TitleText"));
            var textDescription = new TKText (_clip.GetChildByName ("DescriptionText"));
            
            var textProgress = new TKText(_clip.GetChildByName("ProgressText"));
            
            var completeIcon = _clip.GetChildByName ("CompleteIcon");
            var showButtonGo = _clip.GetChildByName("ShowButton");

            
            _faceContainer = _clip.GetChildByName ("Face");

            // The placeholder is shown first and hidden later by UpdateEmptyFace once an image has
            // arrived.
            _clip.GetChildByName ("FaceEmpty").SetActive(true);

            _faceContainer.DestroyAllGhilds ();
            
            UpdateTaskFace (_faceContainer, data.Face);
            
            showButton = Buttons.Add (showButtonGo, ShowButtonListener);
            
            // Completion and button state come from the stored _data, while the face and texts use
            // the argument.
            completeIcon.SetActive (_data.IsComplete());
            textProgress.SetActive (!_data.IsComplete());
            showButtonGo.SetActive (!_data.IsComplete());
            
            showButton.SetVisible (!_data.IsComplete());

            var check = false;
            // Mission steps also need CanLaunchMission; other steps only need StepExists.
            var action = QuestController.GetActionType(_data.QuestId, _data.StartStep);
            check = (action == "start_mission" || action == "move_to_mission");
            
            showButton.SetEnable(QuestController.StepExists(_data.QuestId, _data.StartStep));
            if(check)
                showButton.SetEnable((QuestController.CanLaunchMission(_data.QuestId, _data.StartStep)));
            

            textTitle.SetText (data.Title);
            textDescription.SetText (data.Description);
            // Written as current over needed, e.g. "3/5".
            textProgress.SetText (data.CurrValue + "/" + data.NeedValue);
        }

        public void UpdateTaskFace (GameObject faceContainer, string taskId)
        {
            // Clearing first means the placeholder check in UpdateEmptyFace counts only the newly
            // loaded image.
            faceContainer.DestroyAllGhilds ();
            var ldata = new ImageResourcesLoaderData();
            ldata.Parent = faceContainer;
            // A task id of "t1" loads "Images/Tasks/t1", centered and scaled to fit.
            ldata.Path = "Images/Tasks/" + taskId;
            ldata.Cashe = true;
            ldata.AutoScale = true;
            ldata.OnComplete = UpdateEmptyFace;
            ldata.Anchor = ImageResourcesLoader.AnchorType.Center;
            ImageResourcesLoader.Load (ldata);
        }
        
        public void UpdateEmptyFace ()
        {
            var faceContainer = _clip.GetChildByName ("Face");
            if (faceContainer != null)
            {
                var faceEmpty = _clip.GetChildByName ("FaceEmpty");
                if (faceEmpty != null)
                {
                    // FaceEmpty stays visible while Face has no children.
                    faceEmpty.SetActive (faceContainer.transform.childCount == 0);
                }
            }
            
        }

        public void ShowButtonListener(object obj = null)
        {
            QuestController.PlayCustomStep(_data.QuestId, _data.StartStep);

        }

        public void Destruct ()
        {
            if(showButton != null)
                showButton.Destruct ();

            _faceContainer.DestroyAllGhilds ();
        }
    }
}
