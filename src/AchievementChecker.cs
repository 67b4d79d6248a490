/*
 * Connects in-game achievements to GameCenterBinding, which receives progress reports, and to
 * FacebookCL, which receives posts, both keyed by the same string identifiers. Awake asks
 * GameCenterBinding for the achievement list. Start then creates each missing PlayerPrefs counter
 * with 0 and, for most of them, reports 0 progress for the achievement tied to that counter.
 * ReportedAchievement later reports a finished achievement at 100 percent, and PostAchievementToFB
 * turns an identifier into a number for FacebookCL. The PlayerPrefs keys are the shared state:
 * once a key exists, the zero report for it has already been sent and is not repeated.
 */
using UnityEngine;
using System;

[System.Serializable]
public class AchievementChecker : MonoBehaviour
{
    /// <summary>
    /// Gates the seeding block in Start; the constructor sets it to true and no code in this class
    /// changes it.
    /// </summary>
    private bool noneAchievementList;
    public AchievementChecker() { 
        noneAchievementList = true;
    }
    /// <summary>
    /// Maps each of seventeen identifiers to a number from 1 to 17 and passes that number to
    /// FacebookCL.PostAchievement; the number follows the order of the cases, so the carrot
    /// identifier sends 7. Matching is exact and case-sensitive, so any other string falls to
    /// default and nothing is posted. A null identifier also reaches default, because a switch on a
    /// null string matches no case label.
    /// </summary>
    public virtual void PostAchievementToFB(String identifier){
        switch(identifier){
            case "th.co.dralano.countrylife.cornmaster":
            FacebookCL.PostAchievement(1);
            break;
            case "th.co.dralano.countrylife.longbeanmaster":
            FacebookCL.PostAchievement(2);
            break;
            case "th.co.dralano.countrylife.calabashmaster":
            FacebookCL.PostAchievement(3);
            break;
            case "th.co.dralano.countrylife.chillimaster":
            FacebookCL.PostAchievement(4);
            break;
            case "th.co.dralano.countrylife.eggplantmaster":
            FacebookCL.PostAchievement(5);
            break;
            case "th.co.dralano.countrylife.kalemaster":
            FacebookCL.PostAchievement(6);
            break;
            case "th.co.dralano.countrylife.carrotmaster":
            FacebookCL.PostAchievement(7);
            break;
            case "th.co.dralano.countrylife.lettucemaster":
            FacebookCL.PostAchievement(8);
            break;
            case "th.co.dralano.countrylife.tomatomaster":
            FacebookCL.PostAchievement(9);
            break;
            case "th.co.dralano.countrylife.harvestmaster":
            FacebookCL.PostAchievement(10);
            break;
            case "th.co.dralano.countrylife.sellermaster":
            FacebookCL.PostAchievement(11);
            break;
            case "th.co.dralano.countrylife.ordermaster":
            FacebookCL.PostAchievement(12);
            break;
            case "th.co.dralano.countrylife.friendly":
            FacebookCL.PostAchievement(13);
            break;
            case "th.co.dralano.countrylife.richman":
            FacebookCL.PostAchievement(14);
            break;
            case "th.co.dralano.countrylife.millionaire":
            FacebookCL.PostAchievement(15);
            break;
            case "th.co.dralano.countrylife.goldeneggcollector":
            FacebookCL.PostAchievement(16);
            break;
            case "th.co.dralano.countrylife.lovelycouple":
            FacebookCL.PostAchievement(17);
            break;
            default:
            break;
        }
    }
    public virtual bool CheckAchievementWasCompleted (string identifier) {
        return false;
    }
    
    /// <summary>
    /// Reports the identifier as fully complete (100.0), but only when GameCenterBinding says the
    /// player is authenticated; otherwise the call is dropped and nothing is kept for a later
    /// retry.
    /// </summary>
    public virtual void ReportedAchievement (string identifier) {
        if (GameCenterBinding.isPlayerAuthenticated ()) {
            GameCenterBinding.reportAchievement (identifier, 100.0f);
        }
    }

    /// <summary>
    /// Unity runs Awake before Start, so the request for the achievement list goes out before any
    /// of the zero-progress reports in Start.
    /// </summary>
    public virtual void Awake () {
        GameCenterBinding.getAchievements ();
    }

    /// <summary>
    /// For each counter key not yet in PlayerPrefs, reports 0 progress for the linked achievement
    /// and then writes 0 to the key, so HasKey is true on later launches and each zero report is
    /// made once per key. Unlike ReportedAchievement, these reports do not check authentication
    /// first.
    /// </summary>
    public virtual void Start () {
      if(noneAchievementList){
        if(!PlayerPrefs.HasKey("CornAmount")){
                GameCenterBinding.reportAchievement ("th.co.dralano.countrylife.cornmaster", 0);
                PlayerPrefs.SetInt("CornAmount", 0);
        }
        if(!PlayerPrefs.HasKey("LongbeanAmount")){
                GameCenterBinding.reportAchievement ("th.co.dralano.countrylife.longbeanmaster", 0);
                PlayerPrefs.SetInt("LongbeanAmount", 0);
        }
        if(!PlayerPrefs.HasKey("CalabashAmount")){
                GameCenterBinding.reportAchievement ("th.co.dralano.countrylife.calabashmaster",0);
                PlayerPrefs.SetInt("CalabashAmount", 0);
        }
        if(!PlayerPrefs.HasKey("KaleAmount")){
                GameCenterBinding.reportAchievement ("th.co.dralano.countrylife.kalemaster", 0);
                PlayerPrefs.SetInt("KaleAmount", 0);
        }
        if(!PlayerPrefs.HasKey("ChilliAmount")){
                GameCenterBinding.reportAchievement ("th.co.dralano.countrylife.chillimaster", 0);
                PlayerPrefs.SetInt("ChilliAmount", 0);
        }
        if(!PlayerPrefs.HasKey("EggplantAmount")){
                GameCenterBinding.reportAchievement ("th.co.dralano.countrylife.eggplantmaster", 0);
                PlayerPrefs.SetInt("EggplantAmount", 0);
        }
        if(!PlayerPrefs.HasKey("LettuceAmount")){
                GameCenterBinding.reportAchievement ("th.co.dralano.countrylife.lettucemaster", 0);
                PlayerPrefs.SetInt("LettuceAmount", 0);
        }
        if(!PlayerPrefs.HasKey("TomatoAmount")){
                GameCenterBinding.reportAchievement ("th.co.dralano.countrylife.tomatomaster", 0);
                PlayerPrefs.SetInt("TomatoAmount", 0);
        }
        if(!PlayerPrefs.HasKey("CarrotAmount")){
                GameCenterBinding.reportAchievement ("th.co.dralano.countrylife.carrotmaster", 0);
                PlayerPrefs.SetInt("CarrotAmount", 0);
        }
        if(!PlayerPrefs.HasKey("ProductAmount")){
                GameCenterBinding.reportAchievement ("th.co.dralano.countrylife.harvestmaster", 0);
                PlayerPrefs.SetInt("ProductAmount", 0);
        }
        if(!PlayerPrefs.HasKey("SellerAmount")){
                GameCenterBinding.reportAchievement ("th.co.dralano.countrylife.sellermaster", 0);
                PlayerPrefs.SetInt("SellerAmount", 0);
        }
        if(!PlayerPrefs.HasKey("OrderAmount")){
                GameCenterBinding.reportAchievement ("th.co.dralano.countrylife.ordermaster", 0);
                PlayerPrefs.SetInt("OrderAmount", 0);
        }
        // All three NPCRelation keys report the same friendly identifier, so a fresh install can
        // send that zero report up to three times.
        if(!PlayerPrefs.HasKey("NPCRelation1")){
                GameCenterBinding.reportAchievement ("th.co.dralano.countrylife.friendly", 0);
                PlayerPrefs.SetInt("NPCRelation1", 0);
        }
        if(!PlayerPrefs.HasKey("NPCRelation2")){
                GameCenterBinding.reportAchievement ("th.co.dralano.countrylife.friendly", 0);
                PlayerPrefs.SetInt("NPCRelation2", 0);
        }
        if(!PlayerPrefs.HasKey("NPCRelation3")){
                GameCenterBinding.reportAchievement ("th.co.dralano.countrylife.friendly", 0);
                PlayerPrefs.SetInt("NPCRelation3", 0);
        }
        // One money counter backs two achievements, so both get a zero report when the key is
        // first created.
        if(!PlayerPrefs.HasKey("MoneyAmount")){
                GameCenterBinding.reportAchievement ("th.co.dralano.countrylife.richman", 0);
                GameCenterBinding.reportAchievement ("th.co.dralano.countrylife.millionaire", 0);
                PlayerPrefs.SetInt("MoneyAmount", 0);
        }
        if(!PlayerPrefs.HasKey("GoldenEggCollector")){
                GameCenterBinding.reportAchievement ("th.co.dralano.countrylife.goldeneggcollector", 0);
                PlayerPrefs.SetInt("GoldenEggCollector", 0);
        }
        if(!PlayerPrefs.HasKey("LovelyCouple")){
                GameCenterBinding.reportAchievement ("th.co.dralano.countrylife.lovelycouple", 0);
                PlayerPrefs.SetInt("LovelyCouple", 0);
        }
        // The tool-use keys are only seeded with 0; no achievement is reported for them.
        if(!PlayerPrefs.HasKey("UsedAxe"))
                PlayerPrefs.SetInt("UsedAxe", 0);
        if(!PlayerPrefs.HasKey("UsedHammer"))
                PlayerPrefs.SetInt("UsedHammer", 0);
        if(!PlayerPrefs.HasKey("UsedSickle"))
                PlayerPrefs.SetInt("UsedSickle", 0);
        if(!PlayerPrefs.HasKey("UsedHoe"))
                PlayerPrefs.SetInt("UsedHoe", 0);
        if(!PlayerPrefs.HasKey("UsedWater"))
                PlayerPrefs.SetInt("UsedWater", 0);
        if(!PlayerPrefs.HasKey("UsedShovel"))
                PlayerPrefs.SetInt("UsedShovel", 0);
      }
    }
}
