/*
 * Enum container: mode picks one, two or three, and the one, two and three enums list 16, 12 and
 * 10 choices used by the C_AnimalButt holders.
 */
using UnityEngine;

public class C_FotoEnum : MonoBehaviour
{
    /// <summary>
    /// Values are numbered from 0 in declaration order, and Unity stores serialized enum fields by
    /// that number, so inserting or reordering values changes saved choices.
    /// </summary>
    public enum mode
    {

        one,
        two,
        three
    }

    public enum interfac
    {
      exit
    }

   
    public enum one
    {

        medvedica,
        pig,
        rabbit_women,
        medved,
        tiger,
        ka4ok,
        dog,
        ez,
        pingvin,
        kozel,
        panda,
        medvegonok,
        wolf_hand,
        belka,
        rabbit_men,
        wolf_happy
    }

     public enum two
    {

         med_rabw,
         tig_pig,
         koz_dog,
         ez_wolf,
         medw_ka4,
         ez_bel,
         pig_dog,
         rab_bel,
         two_wolf,
         pin_pan,
         medv_wolf,
         medc_rabw
    }

     public enum three
    {

         med_med_bel,
         med_bel_rab,
         bel_rab_ez,
         rab_tig_pin,
         med_med_rab,
         ko4_med_med,
         bel_two_wolf,
         dog_koz_pig,
         rab_bel_ez,
         rab_med_pin
    }

}
