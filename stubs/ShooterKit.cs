// Stand-in for the shooter kit (not rebuilt): bullets, the parts they hit and the damage they deal.
// A DamageManager keeps health; at 0 its object is replaced by its ragdoll prefab.
using System;
using UnityEngine;

public class AS_Bullet : MonoBehaviour
{
    public Vector3 pointShoot;
    public int Damage;
    public float HitForce;
}

public class AS_BulletHiter : MonoBehaviour
{
    public GameObject RootObject;

    void Awake()
    {
        if (RootObject == null)
            RootObject = transform.root.gameObject;
    }

    public virtual void OnHit(RaycastHit hit, AS_Bullet bullet)
    {
    }

    public void AddAudio(Vector3 point) { Console.WriteLine("[audio] impact on " + name); }
}

public class DamageManager : MonoBehaviour
{
    public int health = 100;
    public GameObject DeadbodyModel;

    public void ApplyDamage(int damage, Vector3 velocity, float distance, int suffix, Vector3 hitPoint)
    {
        if (health <= 0)
            return;
        health -= damage;
        Console.WriteLine("[damage] " + name + " health " + health);
        if (health > 0)
            return;
        GameObject dead = Instantiate(DeadbodyModel);
        dead.transform.position = transform.position;
        dead.transform.localRotation = transform.localRotation;
        Console.WriteLine("[damage] " + name + " replaced by " + dead.name);
        Destroy(gameObject);
    }
}
