/*
 * Handles head hits by applying damage scaled by a default multiplier of 3 and reporting this
 * object's tag to the GamePlayController, then plays audio and runs the base handling.
 */
using UnityEngine;

[RequireComponent(typeof(CapsuleCollider))]
public class Hit_Head : AS_BulletHiter
{


    public DamageManager damageManage;
    public int Suffix = 2;
    public float DamageMult = 3;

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
        // Points from the hit point back toward where the bullet was fired; it is passed where
        // Hit_Body passes the shot origin itself.
        Vector3 direction = (bullet.pointShoot - hit.point);

        if (damageManage)
        {
            int damage = (int)(bullet.Damage * DamageMult);

            damageManage.ApplyDamage(damage, bullet.transform.forward * bullet.HitForce, Distance, Suffix, direction);

            GamePlayController controller = FindObjectOfType<GamePlayController>();
            controller.getHitPoint(this.gameObject.tag);
        }

        AddAudio(hit.point);
        base.OnHit(hit, bullet);
    }


   
}
