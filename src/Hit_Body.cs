/*
 * Applies scaled bullet damage to the owning DamageManager when a body collider is hit, then plays
 * hit audio and runs the base hit handling.
 */
using UnityEngine;

[RequireComponent(typeof(CapsuleCollider))]
public class Hit_Body : AS_BulletHiter
{

    public int Suffix=0;

    public DamageManager damageManage;
    public float DamageMult = 1;

    void Start()
    {
        if (damageManage == null)
        {
            damageManage = RootObject.GetComponent<DamageManager>();
        }
    }
    public override void OnHit(RaycastHit hit, AS_Bullet bullet)
    {
        float Distance = Vector3.Distance(bullet.pointShoot, hit.point);
        if (damageManage)
        {
            // The cast truncates; for example, Damage 25 × DamageMult 1.5 = 37.5 gives 37.
            int damage = (int)(bullet.Damage * DamageMult);

            damageManage.ApplyDamage(damage, bullet.transform.forward * bullet.HitForce, Distance, Suffix, bullet.pointShoot);
        }

        AddAudio(hit.point);
        base.OnHit(hit, bullet);
    }
}
