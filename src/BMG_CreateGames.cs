/*
 * When icon loading completes, it builds the game list, sets up the carousel and creates its dots,
 * then raises OnIconsCreated. The icon and link arguments are not read.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class BMG_CreateGames : MonoBehaviour
{
    public BMG_MoreGames MoreGamesManager;
    [SerializeField] BMG_Carousel carousel;
    [SerializeField] 
    BMG_Dots hoverArea;
    
    public static UnityAction OnIconsCreated;
    
    List<string> AlreadyCreated = new List<string>();
    bool skip = true;

    void Start()
    {
        BMG_Events.onLoadIconComplete += Process;
    }

    void OnDisable()
    {
        BMG_Events.onLoadIconComplete -= Process;
    }

    void Process(Dictionary<string, Sprite> icons, Dictionary<string, string> Links)
    {
        // Order matters here: BMG_Dots reads the carousel's slot indices, so the carousel must be
        // set up first.
        MoreGamesManager.InitGames();
        carousel.CheckIfCarouselShouldBeActive();
        hoverArea.Create();
        
        if (OnIconsCreated != null)
            OnIconsCreated();
    }
}
