/*
 * Each left mouse click swaps between the rain and snow objects, deactivating one hierarchy and
 * activating the other through SetActiveRecursively.
 */
using UnityEngine;

[System.Serializable]
public class PreviewScript : MonoBehaviour
{
        public bool rainActive = true;
        public bool snowActive;
        public GameObject rainPrefab;
        public GameObject snowPrefab;

        public virtual void Update()
        {
                if(Input.GetMouseButtonDown(0)){
                        // Only rainActive chooses the branch, and snowActive is kept as its
                        // opposite. Rain starts on and snow off (default false), so the first
                        // click shows snow.
                        if(rainActive){
                                rainActive = false;
                                
                                rainPrefab.SetActiveRecursively(false);
                                snowActive = true;
                                snowPrefab.SetActiveRecursively(true);
                        }else{
                                snowActive = false;
                                
                                snowPrefab.SetActiveRecursively(false);
                                rainActive = true;
                                rainPrefab.SetActiveRecursively(true);
                        }
                }
        }
}
