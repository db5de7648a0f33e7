/*
 * Keeps a pool of UI particles, one per transform under this object, and plays a burst by giving
 * the whole pool one sprite and activating pooled items in small random batches over several
 * frames. Start builds the pool, so it must run before StartParticles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MyParticles : MonoBehaviour
{
    #region  Fields
    [SerializeField]
    private GameObject particle;
    [SerializeField]
    private List<ParticleType> particleTypeList;
    private List<CanvasParticles2> particles;
    private Transform[] particlesPoints;
    #endregion

    #region Methods
    /// <summary>
    /// Создает на старте предоставленные количество частиц
    /// </summary>
    void Start()
    {        
        // GetComponentsInChildren includes this object's own transform, so the pool has one more
        // entry than there are child points.
        particlesPoints = GetComponentsInChildren<Transform>();
        particles = new List<CanvasParticles2>();
        for (int i = 0; i < particlesPoints.Length; i++)
        {
            particles.Add((Instantiate(particle, Vector2.zero, Quaternion.identity) as GameObject).GetComponent<CanvasParticles2>());
            // Each copy is placed at its point's world position, which is also stored as its start
            // position, and stays inactive until spawned.
            particles[i].GetComponent<RectTransform>().anchoredPosition = particlesPoints[i].GetComponent<RectTransform>().position;
            particles[i].transform.SetParent(transform);
            particles[i].SetStartPosition(particlesPoints[i].GetComponent<RectTransform>().position);
            particles[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Задает спрайт частицам выбранного типа
    /// и запускает их появление
    /// </summary>
    public void StartParticles(particleEnum particleEnum,int number)
    {
        // Find returns null when no entry matches, so every particleEnum value used needs a
        // ParticleType in the inspector list.
        var sprite = particleTypeList.Find(x => x.particleEnum == particleEnum).particleSprite;
        foreach (CanvasParticles2 systemParticle in particles)
        {
            systemParticle.GetComponent<Image>().sprite = sprite;
        }
        StartCoroutine(Spawning(number));
    }

    /// <summary>
    /// Спавнит все доступные монетки
    /// </summary>
    IEnumerator Spawning(int number)
    {
        bool keepSpawning = true;
        int counter = 0;
        while (number > 0 && keepSpawning)
        {
            // Integer Random.Range excludes the maximum, so each batch is 4 or 5; for number 12
            // the batches could be 5, 5 and 2.
            int coinsNumber = UnityEngine.Random.Range(4, 6);
            for (int i = 0; i < coinsNumber && number > 0; i++)
            {
                if (!particles[counter].gameObject.active)
                {
                    particles[counter].gameObject.SetActive(true);
                    counter++;
                    number--;
                }
                // Reaching the end of the pool stops spawning even while number is still positive,
                // so requests beyond the pool size are dropped.
                if (counter >= particles.Count)
                {
                    keepSpawning = false;
                    break;
                }
            }
            yield return null;
            // Each batch waits one frame plus 0 to 0.1 seconds before the next.
            yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 0.1f));
        }
    }
    #endregion

    public enum particleEnum
    {
        coin,world,ship
    }
    [Serializable]
    class ParticleType
    {
        public particleEnum particleEnum;
        public Sprite particleSprite;
    }
}
