/*
 * Runs a picture-matching round: an animal is shown with a grid of cards, the player taps the
 * cards whose Ids belong to that animal, and the animal then moves onto a photo before a new round
 * starts. f_StartProperties reads the static mode (1, 2 or 3), and f_FillObjects instantiates the
 * animal and four or six cards, recording the correct cards' Ids and objects. Update starts
 * f_ButtonController each frame to handle taps and nudges an unfound correct card as a hint after
 * idle time. After a finished round it waits period seconds, then calls f_ResetProperties, which
 * destroys everything, clears the bookkeeping lists and fills a new round.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;

public class C_FotoGameContr : MonoBehaviour
{
    /// <summary>
    /// Being static, the mode set through f_SetIDMode survives a scene change; it selects the case
    /// in f_FillObjects and is also the number of correct picks that ends a round.
    /// </summary>
    static int mv_IDMode;
    /// <summary>
    /// Position and scale the animal takes on the photo once all its cards are found, copied from
    /// the onFoto list entries at the chosen animal's index.
    /// </summary>
    Vector3 mv_PosOnFoto = new Vector3();
    Vector3 mv_ScaleOnFoto = new Vector3();
    public GameObject mv_FotoView;
    public List<Vector3> mv_TamplateThree = new List<Vector3>();
    /// <summary>
    /// Animal prefabs for modes 1, 2 and 3; each is read with the same random index as its mode's
    /// position and scale lists, so those lists must be at least as long as the matching animal
    /// list.
    /// </summary>
    public List<GameObject> ml_AnimalsOne = new List<GameObject>();
    public List<GameObject> ml_AnimalsTwo = new List<GameObject>();
    public List<GameObject> ml_AnimalsThree = new List<GameObject>();
    /// <summary>
    /// Card prefabs; each carries a C_Item whose Id is matched against the animal's mv_CardsId.
    /// </summary>
    public List<GameObject> ml_Card = new List<GameObject>();
    /// <summary>
    /// Spawn positions, index-aligned with ml_AnimalsOne, ml_AnimalsTwo and ml_AnimalsThree.
    /// </summary>
    public List<Vector3> mv_PosOneAnimalF = new List<Vector3>(); 
    public List<Vector3> mv_PosTwoAnimalF = new List<Vector3>(); 
    public List<Vector3> mv_PosThreeAnimalF = new List<Vector3>();
    public List<Vector3> mv_ScaleOneAnimalF = new List<Vector3>(); 
    public List<Vector3> mv_ScaleTwoAnimalF = new List<Vector3>(); 
    public List<Vector3> mv_ScaleThreeAnimalF = new List<Vector3>();
    /// <summary>
    /// Photo positions, also index-aligned with the animal lists.
    /// </summary>
    public List<Vector3> mv_PosOneAnimalonFoto = new List<Vector3>();
    public List<Vector3> mv_PosTwoAnimalFonFoto = new List<Vector3>();
    public List<Vector3> mv_PosThreeAnimalonFoto = new List<Vector3>();
    public List<Vector3> mv_ScaleOneAnimalonFoto = new List<Vector3>();
    public List<Vector3> mv_ScaleTwoAnimalonFoto = new List<Vector3>();
    public List<Vector3> mv_ScaleThreeAnimalonFoto = new List<Vector3>();
    /// <summary>
    /// The four card slots of the small layout; mv_Pos4 and mv_Scale4 are read with the same slot
    /// index.
    /// </summary>
    public List<Vector3> mv_Scale4 = new List<Vector3>();
    public List<Vector3> mv_Pos4 = new List<Vector3>();
    /// <summary>
    /// The six card slots used by the large layout of mode 1 and by every round of modes 2 and 3.
    /// </summary>
    public List<Vector3> mv_Scale6 = new List<Vector3>();
    public List<Vector3> mv_Pos6 = new List<Vector3>();
    /// <summary>
    /// Cards instantiated for the current round, destroyed by f_ResetInstance and
    /// f_ResetProperties.
    /// </summary>
    List<GameObject> ml_InitObjects = new List<GameObject>();
    /// <summary>
    /// Ids of correct cards already tapped; its count reaching mv_IDMode finishes the round, and
    /// the Contains check on it keeps a second tap on a found card from counting again.
    /// </summary>
    List<int> ml_Choises = new List<int>();
    /// <summary>
    /// Slot indexes already taken this round, used to draw a free slot for each further card.
    /// </summary>
    List<int> ml_InitObjPosRep = new List<int>();
    /// <summary>
    /// Indexes into ml_Card already instantiated, so a distractor never repeats a prefab already on
    /// screen.
    /// </summary>
    List<int> ml_RepeatObj = new List<int>();
    /// <summary>
    /// Ids of the correct cards; appended together with ml_rightAnswerObj, so the same index gives
    /// a card's Id and its object for the hint.
    /// </summary>
    List<int> ml_rightAnswer = new List<int>();
    List<GameObject> ml_rightAnswerObj = new List<GameObject>();
    /// <summary>
    /// Ids of found correct cards, skipped when the hint picks a card to nudge.
    /// </summary>
    List<int> ml_rightAnswerAlready = new List<int>();


    /// <summary>
    /// While true, idle hints may fire; it is cleared once the mode's required correct picks are
    /// made, and f_ResetProperties sets it again.
    /// </summary>
    bool podskazka = true;
    /// <summary>
    /// Set when a round is finished; Update then resets the round after period seconds and holds
    /// back hints meanwhile.
    /// </summary>
    bool mv_autoClose = false;
    /// <summary>
    /// Time.time at round completion.
    /// </summary>
    float time;
    public float period;
    int count = 0;
    GameObject obj;
    /// <summary>
    /// Seconds of idle time without a held click, compared against period_pod (6 by default) to
    /// trigger a hint.
    /// </summary>
    public float time_pod;
    public float period_pod = 6;
    /// <summary>
    /// True between a mouse press and its release; idle time for hints only accumulates while it is
    /// false.
    /// </summary>
    bool click = false;

    C_FotoEnum.one obj_one;
    C_FotoEnum.two obj_two;
    C_FotoEnum.three obj_three;
    public AudioSource audio;
    public List<AudioClip> ml_AudioClips = new List<AudioClip>();


    void Start()
    {
        // Moves the banner ad to the top left and logs this screen to analytics before the first
        // round is built.
        ManagerGoogle.Instance.RepositionBanner(AdmobAd.AdLayout.Top_Left);
        GoogleAnalytics.Instance.LogScreen("foto_game");
        // Starts one of the first four AudioSource components on mv_fon_melody at random, since
        // integer Random.Range excludes its upper bound 4.
        mv_fon_melody.GetComponents<AudioSource>()[Random.Range(0, 4)].Play();
        f_StartProperties();
    }
    public GameObject mv_fon_melody;
    void Update()
    {

        // A new coroutine is started every frame; it only does work in a frame with a press or
        // release, and a press handler may outlive its frame when it waits one second after a
        // correct pick.
        StartCoroutine(f_ButtonController());

        // GetKey is true every frame the key is held, and this path does the same as tapping the
        // exit-tagged object.
        if (Input.GetKey(KeyCode.Escape))
        {
            ManagerGoogle.Instance.ShowFullscreenBanner();

            Application.LoadLevel("my_game");
        }

        // After a finished round, waits period seconds from time before starting a new one; for
        // example with period 3 and time 10.0, the reset happens on the first frame after 13.0.
        if (mv_autoClose)
        {
            if ((time + period) < Time.time)
            {
                f_ResetProperties();


            }
        }

        if (!click)
        {
            // Keeps the idle counter at zero during the post-round pause so no hint plays then.
            if (mv_autoClose)
            {
                time_pod = 0;
            }
            time_pod += 1 * Time.deltaTime;
            print(time_pod);
            if (time_pod > period_pod)
            {
                if (!mv_autoClose)
                {
                    // Draws random indexes until it hits a correct card not yet found; because
                    // ml_rightAnswer and ml_rightAnswerObj share indexes, j selects the card
                    // object to shake.
                    int j = Random.Range(0, ml_rightAnswer.Count);
                    while (podskazka && ml_rightAnswerAlready.Contains(ml_rightAnswer[j]))
                    {
                        j = Random.Range(0, ml_rightAnswer.Count);
                    }
                    // Once hints are off, the rest of Update is skipped for this frame, and hints
                    // stay off until the next reset.
                    if (!podskazka)
                        return;
                    // Shakes the hinted card with a rotation punch of 5 degrees about z over 1
                    // second, then restarts the idle count.
                    ml_rightAnswerObj[j].transform.DOPunchRotation(new Vector3(0, 0, 5), 1, 10, 1);
                    time_pod = 0;
                }
            }
        }


    }

    public void f_StartProperties()
    {
        // mv_IDMode must already hold 1, 2 or 3; any other value matches no case, and the round
        // gets no animal or cards.
        f_FillObjects(mv_IDMode);

    }
    /// <summary>
    /// The parameter shadows the field of the same name and carries the mode. Each case picks one
    /// animal at random, places it at its spawn transform, stores its photo transform and plays its
    /// sound settings. It then places every card whose Id is in the animal's mv_CardsId as a right
    /// answer, and fills the remaining slots with distractors of distinct prefabs in distinct
    /// slots.
    /// </summary>
    void f_FillObjects(int count)
    {
        switch (count)
        {
            case 1:

                int n = Random.Range(0, ml_AnimalsOne.Count);
                print(n);
                obj = Instantiate(ml_AnimalsOne[n], mv_PosOneAnimalF[n], ml_AnimalsOne[n].transform.rotation) as GameObject;
                obj.transform.localScale = mv_ScaleOneAnimalF[n];
                mv_PosOnFoto = mv_PosOneAnimalonFoto[n];
                mv_ScaleOnFoto = mv_ScaleOneAnimalonFoto[n];
                // Only mode 1 chooses between the four-slot layout (0) and the six-slot layout
                // (1), with equal chance.
                int layout = Random.Range(0, 2);
                // Plays the first sound setting of the chosen animal as the round opens.
                SoundController.Instance.f_PlaySound(new[] { obj.GetComponent<C_AnimalButtOne>().mv_CardsSettings[0].soundIndex });
                if (layout == 0)
                {
                    // Each prefab whose Id the animal lists is a correct card; it is recorded in
                    // all five bookkeeping lists so the hint and the completion check can find it.
                    for (int i = 0; i < ml_Card.Count; i++)
                    {
                        if (obj.GetComponent<C_AnimalButtOne>().mv_CardsId.Contains(ml_Card[i].GetComponent<C_Item>().Id))
                        {
                            int k = Random.Range(0, 4);
                            Vector3 pos = mv_Pos4[k];
                            GameObject card = Instantiate(ml_Card[i], pos, ml_Card[i].transform.rotation) as GameObject;
                            card.transform.localScale = mv_Scale4[k];
                            ml_InitObjects.Add(card);
                            ml_InitObjPosRep.Add(k);
                            ml_RepeatObj.Add(i);
                            ml_rightAnswer.Add(card.GetComponent<C_Item>().Id);
                            ml_rightAnswerObj.Add(card);
                        }
                    }
                    // Adds distractors until four cards exist. A free slot is drawn by retrying
                    // until it is not in ml_InitObjPosRep, and a prefab by retrying until it is
                    // not in ml_RepeatObj; for example, with one correct card in slot 2, three
                    // distractors fill slots 0, 1 and 3 in random order. Distractors are not added
                    // to ml_rightAnswer.
                    while (ml_InitObjects.Count < 4)
                    {
                        int q = Random.Range(0, 4);
                        while (ml_InitObjPosRep.Contains(q))
                        {
                            q = Random.Range(0, 4);
                        }
                        Vector3 pos = mv_Pos4[q];
                        int w = Random.Range(0, ml_Card.Count);
                        while (ml_RepeatObj.Contains(w))
                        {
                            w = Random.Range(0, ml_Card.Count);
                        }
                        GameObject card = Instantiate(ml_Card[w], pos, ml_Card[w].transform.rotation) as GameObject;
                        card.transform.localScale = mv_Scale4[q];
                        ml_InitObjects.Add(card);
                        ml_InitObjPosRep.Add(q);
                        ml_RepeatObj.Add(w);
                    }

                }
                else if (layout == 1)
                {
                    for (int i = 0; i < ml_Card.Count; i++)
                    {
                        if (obj.GetComponent<C_AnimalButtOne>().mv_CardsId.Contains(ml_Card[i].GetComponent<C_Item>().Id))
                        {
                            int k = Random.Range(0, 6);
                            Vector3 pos = mv_Pos6[k];
                            GameObject card = Instantiate(ml_Card[i], pos, ml_Card[i].transform.rotation) as GameObject;
                            card.transform.localScale = mv_Scale6[k];
                            ml_InitObjects.Add(card);
                            ml_InitObjPosRep.Add(k);
                            ml_RepeatObj.Add(i);
                            ml_rightAnswer.Add(card.GetComponent<C_Item>().Id);
                            ml_rightAnswerObj.Add(card);
                        }

                    }
                   
                    // Same fill as the four-slot layout, but up to six cards over mv_Pos6.
                    while (ml_InitObjects.Count < 6)
                    {
                        int q = Random.Range(0, 6);
                        while (ml_InitObjPosRep.Contains(q))
                        {
                            q = Random.Range(0, 6);
                        }
                        Vector3 pos = mv_Pos6[q];
                        int w = Random.Range(0, ml_Card.Count);
                        while (ml_RepeatObj.Contains(w))
                        {
                            w = Random.Range(0, ml_Card.Count);
                        }
                        GameObject card = Instantiate(ml_Card[w], pos, ml_Card[w].transform.rotation) as GameObject;
                        card.transform.localScale = mv_Scale6[q];
                        ml_InitObjects.Add(card);
                        ml_InitObjPosRep.Add(q);
                        ml_RepeatObj.Add(w);

                    }
                                        
                }
                    break;
            case 2:

                // Mode 2 plays the animal's first two sound settings together at the start.
                int s = Random.Range(0, ml_AnimalsTwo.Count);
                mv_PosOnFoto = mv_PosTwoAnimalFonFoto[s];
                mv_ScaleOnFoto = mv_ScaleTwoAnimalonFoto[s];
                obj = Instantiate(ml_AnimalsTwo[s], mv_PosTwoAnimalF[s], ml_AnimalsTwo[s].transform.rotation) as GameObject;
                obj.transform.localScale = mv_ScaleTwoAnimalF[s];
                SoundController.Instance.f_PlaySeveralSound(new[] { obj.GetComponent<C_AnimalButtTwo>().mv_CardsSettings[0].soundIndex, obj.GetComponent<C_AnimalButtTwo>().mv_CardsSettings[1].soundIndex });
                for (int i = 0; i < ml_Card.Count; i++)
                {
                    if (obj.GetComponent<C_AnimalButtTwo>().mv_CardsId.Contains(ml_Card[i].GetComponent<C_Item>().Id))
                    {
                        // Correct cards here retry the slot draw until a free one is found, so two
                        // correct cards never share a slot.
                        int k = Random.Range(0, 6);
                        while (ml_InitObjPosRep.Contains(k))
                        {
                            k = Random.Range(0, 6);
                        }
                        Vector3 pos = mv_Pos6[k];
                        GameObject card = Instantiate(ml_Card[i], pos, ml_Card[i].transform.rotation) as GameObject;
                        card.transform.localScale = mv_Scale6[k];
                        ml_InitObjects.Add(card);
                        ml_InitObjPosRep.Add(k);
                        ml_RepeatObj.Add(i);
                        ml_rightAnswer.Add(card.GetComponent<C_Item>().Id);
                        ml_rightAnswerObj.Add(card);
                    }

                }
                // Remaining slots up to six get distractors, as in mode 1.
                while (ml_InitObjects.Count < 6)
                {
                    int q = Random.Range(0, 6);
                    while (ml_InitObjPosRep.Contains(q))
                    {
                        q = Random.Range(0, 6);
                    }
                    Vector3 pos = mv_Pos6[q];
                    int w = Random.Range(0, ml_Card.Count);
                    while (ml_RepeatObj.Contains(w))
                    {
                        w = Random.Range(0, ml_Card.Count);
                    }
                    GameObject card = Instantiate(ml_Card[w], pos, ml_Card[w].transform.rotation) as GameObject;
                    card.transform.localScale = mv_Scale6[q];
                    ml_InitObjects.Add(card);
                    ml_InitObjPosRep.Add(q);
                    ml_RepeatObj.Add(w);
                }
                    break;
            case 3:
                // Mode 3 works like mode 2 but plays three sound settings.
                int b = Random.Range(0, ml_AnimalsThree.Count);
                mv_PosOnFoto = mv_PosThreeAnimalonFoto[b];
                mv_ScaleOnFoto = mv_ScaleThreeAnimalonFoto[b];
                obj = Instantiate(ml_AnimalsThree[b], mv_PosThreeAnimalF[b], ml_AnimalsThree[b].transform.rotation) as GameObject;
                obj.transform.localScale = mv_ScaleThreeAnimalF[b];
                SoundController.Instance.f_PlaySeveralSound(new[] { obj.GetComponent<C_AnimalButtThree>().mv_CardsSettings[0].soundIndex, obj.GetComponent<C_AnimalButtThree>().mv_CardsSettings[1].soundIndex, obj.GetComponent<C_AnimalButtThree>().mv_CardsSettings[2].soundIndex });
                for (int i = 0; i < ml_Card.Count; i++)
                {
                    if (obj.GetComponent<C_AnimalButtThree>().mv_CardsId.Contains(ml_Card[i].GetComponent<C_Item>().Id))
                    {
                        int k = Random.Range(0, 6);
                        while (ml_InitObjPosRep.Contains(k))
                        {
                            k = Random.Range(0, 6);
                        }
                        Vector3 pos = mv_Pos6[k];
                        GameObject card = Instantiate(ml_Card[i], pos, ml_Card[i].transform.rotation) as GameObject;
                        card.transform.localScale = mv_Scale6[k];
                        ml_InitObjects.Add(card);
                        ml_InitObjPosRep.Add(k);
                        ml_RepeatObj.Add(i);
                        ml_rightAnswer.Add(card.GetComponent<C_Item>().Id);
                        ml_rightAnswerObj.Add(card);
                    }

                }
                while (ml_InitObjects.Count < 6)
                {
                    int q = Random.Range(0, 6);
                    while (ml_InitObjPosRep.Contains(q))
                    {
                        q = Random.Range(0, 6);
                    }
                    Vector3 pos = mv_Pos6[q];
                    int w = Random.Range(0, ml_Card.Count);
                    while (ml_RepeatObj.Contains(w))
                    {
                        w = Random.Range(0, ml_Card.Count);
                    }
                    GameObject card = Instantiate(ml_Card[w], pos, ml_Card[w].transform.rotation) as GameObject;
                    card.transform.localScale = mv_Scale6[q];
                    ml_InitObjects.Add(card);
                    ml_InitObjPosRep.Add(q);
                    ml_RepeatObj.Add(w);
                }
                break;
        }
    }

    /// <summary>
    /// Ends the current round and starts the next: clears the end-of-round flag, destroys the cards
    /// and the animal, hides the photo view, empties the bookkeeping lists, turns hints back on and
    /// fills a new round. ml_Choises is cleared after the new fill, which works because
    /// f_FillObjects does not read it.
    /// </summary>
    void f_ResetProperties()
    {
        mv_autoClose = false;
        for (int i = 0; i < ml_InitObjects.Count; i++)
        {
            Destroy(ml_InitObjects[i]);
        }
        ml_InitObjects.Clear();
        ml_InitObjPosRep.Clear();
        ml_RepeatObj.Clear();
        Destroy(obj);

        mv_FotoView.SetActive(false);

        ml_rightAnswerAlready.Clear();
        ml_rightAnswer.Clear();
        ml_rightAnswerObj.Clear();

        podskazka = true;
        f_StartProperties();

        ml_Choises.Clear();
    
    }

    /// <summary>
    /// Destroys only the cards, leaving the animal in place so it can be shown on the photo at
    /// round end.
    /// </summary>
    void f_ResetInstance()
    {
        for (int i = 0; i < ml_InitObjects.Count; i++)
        {
            Destroy(ml_InitObjects[i]);
        }
        ml_InitObjects.Clear();
    }

    /// <summary>
    /// Sets the caller's flag through ref, so f_ButtonController skips the rest of its tap handling
    /// once the scene load is requested.
    /// </summary>
    void f_Exit(ref bool exit)
    {
        exit = true;
        ManagerGoogle.Instance.ShowFullscreenBanner();
        Application.LoadLevel("my_game");

    }

    /// <summary>
    /// Handles input for one press. It raycasts at the pointer's world point with zero direction,
    /// which returns the 2D collider under that point, then dispatches to the exit object, an
    /// interface button or a card. Card taps branch on which C_AnimalButt component the current
    /// animal has.
    /// </summary>
    IEnumerator f_ButtonController()
    {
        if (Input.GetMouseButtonDown(0))
        {
            click = true;

            bool exit = false;
            Vector2 clickPos = Camera.main.ScreenToWorldPoint(Input.mousePosition); // screenpos => worldpos
            RaycastHit2D rayhit = Physics2D.Raycast(clickPos, Vector2.zero); // точка raycast-a и направление луча
            if (rayhit.collider != null)
            {
                if (rayhit.collider.gameObject.tag == "exit")
                {
                    rayhit.collider.gameObject.GetComponent<AudioSource>().Play();
                    f_Exit(ref exit);

                }
                if (!exit)
                {
                    if (rayhit.collider.gameObject.GetComponent<C_InterfaceButton>())
                    {
                        // Interface button value 0 plays clip 2 and starts a new round at once.
                        switch ((int)rayhit.collider.gameObject.GetComponent<C_InterfaceButton>().butt)
                        {
                            case 0:
                                audio.clip = ml_AudioClips[2];
                                audio.Play();
                                f_ResetProperties();
                                break;
                        }
                    }
                    else if (obj.GetComponent<C_AnimalButtOne>())
                    {
                        // A card counts as correct when its Id is among the animal's card Ids.
                        if (obj.GetComponent<C_AnimalButtOne>().mv_CardsId.Contains((rayhit.collider.gameObject.GetComponent<C_Item>().Id)))
                        {

                            // First tap on a correct card: plays clip 1, records the Id as chosen
                            // and found, fades the card to half alpha and turns hints off, since
                            // mode 1 needs one pick. It then plays the animal sound and waits one
                            // second before the completion check.
                            if (!ml_Choises.Contains(rayhit.collider.gameObject.GetComponent<C_Item>().Id))
                            {
                                audio.clip = ml_AudioClips[1];
                                audio.Play();
                                ml_Choises.Add(rayhit.collider.gameObject.GetComponent<C_Item>().Id);
                                rayhit.collider.gameObject.GetComponent<SpriteRenderer>().color = new Vector4(1f, 1f, 1f, 0.5f);
                                ml_rightAnswerAlready.Add(rayhit.collider.gameObject.GetComponent<C_Item>().Id);
                                podskazka = false;
                                SoundController.Instance.f_PlaySound(new[] { obj.GetComponent<C_AnimalButtOne>().mv_CardsSettings[0].soundIndex });
                                yield return new WaitForSeconds(1);
                            }
                            else if (ml_Choises.Count == mv_IDMode)
                                yield break;

                            // The round is complete when the number of distinct found Ids equals
                            // the mode number, which is also the number of correct cards. A tap on
                            // a found card once all are found stops above: the tap that found the
                            // last one finishes the round.
                            if (ml_Choises.Count == mv_IDMode)
                            {
                                // Round end: reports success through C_NeedFish, removes the
                                // cards, moves and scales the animal onto the photo, and raises
                                // the sorting order of its children and grandchildren by 5.
                                // mv_autoClose and time then drive the timed reset in Update.
                                GetComponent<C_NeedFish>().f_CatchYes();
                                f_ResetInstance();
                                obj.transform.position = mv_PosOnFoto;
                                obj.transform.localScale = mv_ScaleOnFoto;
                                for (int i = 0; i < obj.gameObject.transform.childCount; i++)
                                {
                                    obj.transform.GetChild(i).GetComponent<SpriteRenderer>().sortingOrder = obj.transform.GetChild(i).GetComponent<SpriteRenderer>().sortingOrder + 5;
                                }
                                for (int i = 0; i < obj.gameObject.transform.childCount; i++)
                                {
                                    for (int j = 0; j < obj.transform.GetChild(i).transform.childCount; j++)
                                    {
                                        obj.transform.GetChild(i).transform.GetChild(j).GetComponent<SpriteRenderer>().sortingOrder = obj.transform.GetChild(i).transform.GetChild(j).GetComponent<SpriteRenderer>().sortingOrder + 5;
                                    }
                                }
                                for (int i = 0; i < ml_InitObjects.Count; i++)
                                {
                                    ml_InitObjects[i].GetComponent<SpriteRenderer>().sortingOrder = ml_InitObjects[i].GetComponent<SpriteRenderer>().sortingOrder - 5;
                                }
                                mv_autoClose = true;
                                time = Time.time;
                            }
                        }
                        else
                        {
                         
                            // Wrong card: shakes it and plays sound 43 plus clip 0; the choice
                            // lists are left untouched.
                            rayhit.collider.gameObject.transform.DOPunchRotation(new Vector3(0, 0, 5), 1, 10, 1);
                            SoundController.Instance.f_PlaySound(new [] {43});
                            audio.clip = ml_AudioClips[0];
                            audio.Play();
                        }
                    }
                    else if (obj.GetComponent<C_AnimalButtTwo>())
                    {
                        if (obj.GetComponent<C_AnimalButtTwo>().mv_CardsId.Contains(rayhit.collider.gameObject.GetComponent<C_Item>().Id))
                        {
                    
                            if (!ml_Choises.Contains(rayhit.collider.gameObject.GetComponent<C_Item>().Id))
                            {
                                audio.clip = ml_AudioClips[1];
                                audio.Play();
                                ml_Choises.Add(rayhit.collider.gameObject.GetComponent<C_Item>().Id);
                                rayhit.collider.gameObject.GetComponent<SpriteRenderer>().color = new Vector4(1f, 1f, 1f, 0.5f);
                                ml_rightAnswerAlready.Add(rayhit.collider.gameObject.GetComponent<C_Item>().Id);
                                // Plays the sound of the setting whose index equals the tapped Id,
                                // using the last match if there are several.
                                var settings = obj.GetComponent<C_AnimalButtTwo>().mv_CardsSettings.Where(a => a.index == rayhit.collider.gameObject.GetComponent<C_Item>().Id);
                                SoundController.Instance.f_PlaySound(new[] { settings.Last().soundIndex });
                                // Hints stay on after the first of two correct picks; the second
                                // turns them off and gets the one-second wait before completion.
                                if (ml_Choises.Count > 1)
                                {
                                    podskazka = false;
                                    yield return new WaitForSeconds(1);
                                }
                            }
                            else if (ml_Choises.Count == mv_IDMode)
                                yield break;

                            if (ml_Choises.Count == mv_IDMode)
                            {
                                GetComponent<C_NeedFish>().f_CatchYes();
                                f_ResetInstance();
                                obj.transform.position = mv_PosOnFoto;
                                obj.transform.localScale = mv_ScaleOnFoto;
                                for (int i = 0; i < obj.gameObject.transform.childCount; i++)
                                {
                                    obj.transform.GetChild(i).GetComponent<SpriteRenderer>().sortingOrder = obj.transform.GetChild(i).GetComponent<SpriteRenderer>().sortingOrder + 5;
                                }
                                for (int i = 0; i < obj.gameObject.transform.childCount; i++)
                                {
                                    for (int j = 0; j < obj.transform.GetChild(i).transform.childCount; j++)
                                    {
                                        
                                        obj.transform.GetChild(i).transform.GetChild(j).GetComponent<SpriteRenderer>().sortingOrder = obj.transform.GetChild(i).transform.GetChild(j).GetComponent<SpriteRenderer>().sortingOrder + 5;
                                    }
                                }
                                for (int i = 0; i < ml_InitObjects.Count; i++)
                                {
                                    ml_InitObjects[i].GetComponent<SpriteRenderer>().sortingOrder = ml_InitObjects[i].GetComponent<SpriteRenderer>().sortingOrder - 5;
                                }
                                mv_autoClose = true;
                                time = Time.time;
                            }
                            else
                            {
                                // Not yet complete: with a one-in-two chance, plays sound 5 as
                                // extra feedback.
                                int random = UnityEngine.Random.Range(0, 2);
                                if (random == 1)
                                    SoundController.Instance.f_PlaySound(new[] { 5 });


                            }

                        }
                        else
                        {
                            SoundController.Instance.f_PlaySound(new[] { 43 });
                            audio.clip = ml_AudioClips[0];
                            audio.Play();
                            rayhit.collider.gameObject.transform.DOPunchRotation(new Vector3(0, 0, 5), 1, 10, 1);
                        }
                    }
                    else if (obj.GetComponent<C_AnimalButtThree>())
                    {
                        if (obj.GetComponent<C_AnimalButtThree>().mv_CardsId.Contains(rayhit.collider.gameObject.GetComponent<C_Item>().Id))
                        {

                            if (!ml_Choises.Contains(rayhit.collider.gameObject.GetComponent<C_Item>().Id))
                            {
                                audio.clip = ml_AudioClips[1];
                                audio.Play();
                                ml_Choises.Add(rayhit.collider.gameObject.GetComponent<C_Item>().Id);
                                rayhit.collider.gameObject.GetComponent<SpriteRenderer>().color = new Vector4(1f, 1f, 1f, 0.5f);
                                ml_rightAnswerAlready.Add(rayhit.collider.gameObject.GetComponent<C_Item>().Id);
                                var settings = obj.GetComponent<C_AnimalButtThree>().mv_CardsSettings.Where(a => a.index == rayhit.collider.gameObject.GetComponent<C_Item>().Id);
                                SoundController.Instance.f_PlaySound(new[] { settings.Last().soundIndex });

                                // In mode 3, hints turn off and the wait happens only on the third
                                // correct pick.
                                if (ml_Choises.Count > 2)
                                {
                                    podskazka = false;
                                    yield return new WaitForSeconds(1);
                                }
                            }
                            else if (ml_Choises.Count == mv_IDMode)
                                yield break;


                            if (ml_Choises.Count == mv_IDMode)
                            {
                                GetComponent<C_NeedFish>().f_CatchYes();
                                f_ResetInstance();
                                obj.transform.position = mv_PosOnFoto;
                                obj.transform.localScale = mv_ScaleOnFoto;
                                for (int i = 0; i < obj.gameObject.transform.childCount; i++)
                                {
                                    obj.transform.GetChild(i).GetComponent<SpriteRenderer>().sortingOrder = obj.transform.GetChild(i).GetComponent<SpriteRenderer>().sortingOrder + 5;
                                }
                                for (int i = 0; i < obj.gameObject.transform.childCount; i++)
                                {
                                    for (int j = 0; j < obj.transform.GetChild(i).transform.childCount; j++)
                                    {
                                        obj.transform.GetChild(i).transform.GetChild(j).GetComponent<SpriteRenderer>().sortingOrder = obj.transform.GetChild(i).transform.GetChild(j).GetComponent<SpriteRenderer>().sortingOrder + 5;

                                    }
                                }
                                for (int i = 0; i < ml_InitObjects.Count; i++)
                                {
                                    ml_InitObjects[i].GetComponent<SpriteRenderer>().sortingOrder = ml_InitObjects[i].GetComponent<SpriteRenderer>().sortingOrder - 5;
                                }
                                mv_autoClose = true;
                                time = Time.time;
                            }
                            else
                            {
                                int random = UnityEngine.Random.Range(0, 2);
                                if (random == 1)
                                    SoundController.Instance.f_PlaySound(new[] { 5 });

                            }

                        }
                        else
                        {
                            SoundController.Instance.f_PlaySound(new[] { 43 });
                            audio.clip = ml_AudioClips[0];
                            audio.Play();
                            rayhit.collider.gameObject.transform.DOPunchRotation(new Vector3(0, 0, 5), 1, 10, 1);
                        }

                    }
                }

            }
            // Waits one frame so the release check below runs on a later frame for this press.
            yield return null;
        }
        // Whichever running instance sees the release frame clears click, letting the idle hint
        // timer run again.
        if (Input.GetMouseButtonUp(0))
        {
            click = false;
        }
    }

    /// <summary>
    /// Sets the mode read by the next f_StartProperties, so it has to be called before this scene
    /// starts or before a reset.
    /// </summary>
    public static void f_SetIDMode(int id)
    {
        mv_IDMode = id;
    }
}
