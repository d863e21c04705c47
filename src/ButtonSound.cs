/*
 * Plays a clip on the attached AudioSource for UI events: selection uses the select clips, while
 * clicks, submits and pointer entry use the click clips. Both paths pick a clip with the Random
 * extension and then share Play.
 */
using Core;
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(AudioSource))]
public class ButtonSound : MonoBehaviour, ISelectHandler, IPointerClickHandler, ISubmitHandler, IPointerEnterHandler
{
    
    private AudioSource audioSource;
    [SerializeField] private AudioClip[] selectClips;
    [SerializeField] private AudioClip[] clickClips;
    
    [SerializeField] private bool randomizePitch = true;
    [SerializeField] private float minPitch = 0.95f;
    [SerializeField] private float maxPitch = 1.1f;

    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }
    
    public void OnSelect(BaseEventData eventData) { PlaySelectSound(); }
    public void OnPointerClick(PointerEventData eventData) { PlayClickSound(); }
    public void OnSubmit(BaseEventData eventData) { PlayClickSound(); }
    public void OnPointerEnter(PointerEventData eventData) { PlayClickSound(); }
    
    public void PlaySelectSound()
    {
        // An empty array plays nothing and leaves the current clip in place.
        if (selectClips.Length == 0) return;
        
        audioSource.clip = selectClips.Random();
        Play();
    }

    public void PlayClickSound()
    {
        if (clickClips.Length == 0) return;
        
        audioSource.clip = clickClips.Random();
        Play();
    }
    
    private void Play()
    {
        // Pitch is drawn between minPitch and maxPitch, 0.95 to 1.1 by default; with randomizing
        // off, the last pitch set stays.
        if (randomizePitch) audioSource.pitch = Random.Range(minPitch, maxPitch);
        audioSource.Play();
    }
    
}
