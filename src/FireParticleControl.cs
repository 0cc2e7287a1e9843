/*
 * Models a fire that dies down while sprayed. The trigger callbacks set beenWatering when the
 * collider named "SprayCollider" touches it while SprayControl reports spraying. On each frame
 * that stays true and GameData.isSprayState is set, maxEmission drops by decreaseSpeed per second
 * and is written as both min and max emission of every emitter. Once it falls under 1, the
 * emitters stop emitting. particleCount totals the live particles of the emitters, leaving index 2
 * out.
 */
using UnityEngine;

public class FireParticleControl : MonoBehaviour {

    public ParticleEmitter[] particle;
    public bool beenWatering = false;
    public int particleCount = 0;
    public float maxEmission = 41;
    public int decreaseSpeed = 2;

    // Use this for initialization
	void Start () {
        // Stops before the last emitter, so it keeps its inspector emission and isn't counted;
        // index 2 is configured but not counted.
        for (int i = 0; i < particle.Length - 1; i++ )
        {
            particle[i].maxEmission = (int)maxEmission;
            particle[i].minEmission = (int)maxEmission;
            if (i != 2)
            {
                particleCount += particle[i].particleCount;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
         // Recounted every frame, so it reflects current particles even when nothing is spraying.
         particleCount = 0;
         for (int i = 0; i < particle.Length - 1; i++)
        {
            if (i != 2)
            {
                particleCount += particle[i].particleCount;
            }
        }
        if (beenWatering && GameData.isSprayState)
        {
            if (SprayControl.GetInstance().isSpraying)
            {
                if (maxEmission > 0)
                {
                    // Example: starting at 41 with decreaseSpeed 2, the value drops below 1 after
                    // just over 20 s of continuous spraying.
                    maxEmission -= Time.deltaTime * decreaseSpeed;
                }
                particleCount = 0;
                // Unlike the counting loops above, this one covers every emitter, the last one
                // included.
                for (int i = 0; i < particle.Length; i++)
                {
                    particle[i].minEmission = (int)maxEmission;
                    particle[i].maxEmission = (int)maxEmission;

                    //fire too little stop emit
                    if ((int)maxEmission < 1)
                    {
                        // Nothing in this class sets emit back to true.
                        particle[i].emit = false;
                    }
                    if (i != 2)
                    {
                        particleCount += particle[i].particleCount;
                    }
                }
            }
            else
            {
                // Once spraying stops, a trigger callback must set watering again before emission
                // falls further.
                beenWatering = false;
            }

            
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        Debug.Log("OnCollisionEnter" + Time.time);
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "SprayCollider" && SprayControl.GetInstance().isSpraying)
        {
            beenWatering = true;
        }
    }

    void OnTriggerStay(Collider other)
    {

        if (other.gameObject.name == "SprayCollider" && SprayControl.GetInstance().isSpraying)
        {
            beenWatering = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name == "SprayCollider" && SprayControl.GetInstance().isSpraying)
        {
            // Clears the flag only if the spray is still on at exit; if spraying stopped first,
            // Update clears it instead.
            beenWatering = false; 
        }
    }

    void OnParticleCollision(GameObject other)
        {
        
        }
}
