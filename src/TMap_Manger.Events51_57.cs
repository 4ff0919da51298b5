/*
 * Coroutines for the partial map manager that script story events 51 to 54 and 57, plus a shared
 * actor-talk routine. Most steps walk an int table whose rows are (speaker, message number).
 * Speaker 0 shows the player's talk portrait, a positive id looks up that actor, and in some
 * tables a negative id runs a scripted step instead of a line of dialogue. After each line the
 * coroutine yields until the shared TText_Plane clears Wait_Text_Flag, then hides the portraits.
 * Every battle follows the same order: combat sound, radial blur in, a 0.5 s wait,
 * TFights_Manger.Show, blur out, then polling Wait_Combat_End before Win_Status is read. Events
 * 52, 53, 54 and 57 end by setting their own flag to 1 and the next event's flag to -1.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Random = UnityEngine.Random;

public partial class TMap_Manger : MonoBehaviour 
{
  /// <summary>
  /// Area encounter that depends on FMapArea.Id. The player picks from a two-option menu, and the
  /// first option leads to a battle. A loss or a refusal returns the player to a fixed spot chosen
  /// by area. A win moves the group back and hides it.
  /// </summary>
  private IEnumerator OnCoroutine_Disp_Event51()
  {
    FMapArea.Hiden();


    int _eventno = 51;

    TText_Plane _ins = TText_Plane.Instance;

    int _message_no = 1;

    TActor _actor1 = null, _actor2 = null, _actor3 = null;

    int _leave_id = 0;

    // Area 1 uses actors 1 to 3 and message 1. Areas 2 to 6 use message 2 and three consecutive
    // actors starting at 3*Id-2; for example, area 4 gives actors 10, 11 and 12.
    switch (FMapArea.Id)
    {
      case 2:
        _message_no = 2;
        _actor1 = TActors.Instance.Get_Actor( 4);
        _actor2 = TActors.Instance.Get_Actor( 5);
        _actor3 = TActors.Instance.Get_Actor( 6);
        break;
      case 3:
        _message_no = 2;
        _actor1 = TActors.Instance.Get_Actor( 7);
        _actor2 = TActors.Instance.Get_Actor( 8);
        _actor3 = TActors.Instance.Get_Actor( 9);
        break;
      case 4:
        _message_no = 2;
        _actor1 = TActors.Instance.Get_Actor(10);
        _actor2 = TActors.Instance.Get_Actor( 11);
        _actor3 = TActors.Instance.Get_Actor( 12);
        break;
      case 5:
        _message_no = 2;
        _actor1 = TActors.Instance.Get_Actor( 13);
        _actor2 = TActors.Instance.Get_Actor( 14);
        _actor3 = TActors.Instance.Get_Actor( 15);
        break;
      case 6:
        _message_no = 2;
        _actor1 = TActors.Instance.Get_Actor( 16);
        _actor2 = TActors.Instance.Get_Actor( 17);
        _actor3 = TActors.Instance.Get_Actor( 18);
        break;
      case 1:
        _message_no = 1;
        _actor1 = TActors.Instance.Get_Actor( 1);
        _actor2 = TActors.Instance.Get_Actor( 2);
        _actor3 = TActors.Instance.Get_Actor( 3);
        break;
    }


    _actor2.Actor_Info.Display_Talk_Info();
    // The area id is the text argument. This uses Check_Disp_Text_End instead of Wait_Text_Flag so
    // the menu follows as soon as that flag clears; Event53 uses the same pairing before its menu.
    _ins.Display_Event_Text(_eventno, _message_no, FMapArea.Id.ToString(), null);
    while (_ins.Check_Disp_Text_End)        yield return null;
    THelper.PlaySound(Talk_Menu_AudioClip);
    _ins.Display_Talk_Menu(0, TText_Datas.Instance.Get_Menu_Text(54), TText_Datas.Instance.Get_Menu_Text(55));
    while (_ins.Wait_Talk_Menu)             yield return null;

    // Answer 0 (menu text 54) goes to the fight. Any other answer takes the refusal branch, which
    // sets _leave_id.
    if (_ins.Talk_Menu_Ans == 0)
    {

      _actor2.Actor_Info.Hiden();
      TPlayer.Instance.Actor_Info.Display_Talk_Info();
      _ins.Display_Event_Text(_eventno, 4, TGameData.Instance.Player_Name);
      while (_ins.Wait_Text_Flag)          yield return null;
      TPlayer.Instance.Actor_Info.Hiden();


      // In area 6 the group steps 0.32 up, and elsewhere 0.32 left. After a win the opposite
      // vector is used, so the actors return to where they started before they are hidden.
      Vector3 _vec;
      if (FMapArea.Id == 6)
        _vec = new Vector3(0, 0.32f, 0f);
      else
        _vec = new Vector3(-0.32f, 0, 0f);

      _ins.Hiden_Text();
      _actor1.MoveTo(_vec);
      _actor2.MoveTo(_vec);
      _actor3.MoveTo(_vec);
      while (_actor2.Wait_MoveTo_End)        yield return null;

      _ins.Hiden_Text();
      THelper.PlaySound(CombatStart_AudioClip);
      TCameraFilter.Instance.Show_Blur_Radial_Fast_In();
      yield return new WaitForSeconds(0.5f);


      // Enemy group 48. The current area id is passed as the last argument to Show.
      TAdmin_Enemy _admin_enemy = TGameData.Instance.Get_Admin_Enemys( 48);
      TFights_Manger.Instance.Show( 22, _admin_enemy.Bgm_No, _admin_enemy.Enemy_No_0, _admin_enemy.Enemy_No_1, _admin_enemy.Enemy_No_2, true, false, FMapArea.Id);
      TCameraFilter.Instance.Show_Blur_Radial_Fast_Out();
      while (Wait_Combat_End())              yield return null;

      // Only a Win_Status above 0 counts as a win here. A status of 0 or below takes the loss
      // branch.
      if (TFights_Manger.Instance.Win_Status > 0)
      {
        // Records the area just cleared.
        TGameData.Instance.Event51_Pass = FMapArea.Id;


        _actor2.Actor_Info.Display_Talk_Info();
        if (FMapArea.Id == 6)
        {
          _ins.Display_Event_Text(_eventno, 8, TGameData.Instance.Player_Name);
        }
        else
        {
          // For areas 1 to 5 the message gets Id*3 as its argument; for example, area 4 shows
          // "12".
          _ins.Display_Event_Text(_eventno, 3, (FMapArea.Id * 3).ToString());
        }
        while (_ins.Wait_Text_Flag)        yield return null;
        _actor2.Actor_Info.Hiden();




        if (FMapArea.Id == 6)
          _vec = new Vector3(0, -0.32f, 0f);
        else
          _vec = new Vector3(0.32f, 0, 0f);
  
        _ins.Hiden_Text();
        _actor1.MoveTo(_vec);
        _actor2.MoveTo(_vec);
        _actor3.MoveTo(_vec);
        while (_actor2.Wait_MoveTo_End)          yield return null;

        _actor1.Hiden();
        _actor2.Hiden();
        _actor3.Hiden();


        // Only a win in area 6 sets event flag 51. Wins in areas 1 to 5 only update Event51_Pass.
        if (FMapArea.Id == 6)
          TGameData.Instance.Set_Events_Flag(51, 1);
      }
      else
      {
        _actor2.Actor_Info.Display_Talk_Info();
        _ins.Display_Event_Text(_eventno, 6, TGameData.Instance.Player_Name);
        while (_ins.Wait_Text_Flag)          yield return null;
        _actor2.Actor_Info.Hiden();

        // After a loss the actors stay in place, and the player is sent back by the block below.
        _leave_id = FMapArea.Id;
      }
    }
    else
    {

      _actor2.Actor_Info.Hiden();
      TPlayer.Instance.Actor_Info.Display_Talk_Info();
      _ins.Display_Event_Text(_eventno, 5, TGameData.Instance.Player_Name);
      while (_ins.Wait_Text_Flag)        yield return null;
      TPlayer.Instance.Actor_Info.Hiden();


      _actor2.Actor_Info.Display_Talk_Info();
      _ins.Display_Event_Text(_eventno, 7, TGameData.Instance.Player_Name);
      while (_ins.Wait_Text_Flag)        yield return null;

      _leave_id = FMapArea.Id;
    }


    // _leave_id holds the area id after a loss or a refusal, and stays 0 after a win. A circular
    // mask closes around a point 1.28 above the player. After 2 s the map is rebuilt while the
    // screen is covered, and the player is placed before the mask opens again.
    if (_leave_id > 0)
    {
      _ins.Hiden_Text();
      TControl_Plane.Instance.Hiden();
      TCircle_Mask.Instance.FaderIn(TPlayer.Instance.Position+new Vector3(0,1.28f,0), 1f);
      yield return new WaitForSeconds(2.0f);

      Builder_Map();
      Vector3 _pos2;
      // Areas 2 to 5 step 1.92 along x from 23.84 (2 gives 23.84, 5 gives 29.60). Area 6 is 2.56
      // further, at 32.16. Area 1 and any other id fall to 21.92, which is 1.92 left of area 2.
      switch (_leave_id)
      {
        case 2:
          _pos2 = new Vector3(23.84f, 20.64f, 0.0f);
          break;
        case 3:
          _pos2 = new Vector3(25.76f, 20.64f, 0.0f);
          break;
        case 4:
          _pos2 = new Vector3(27.68f, 20.64f, 0.0f);
          break;
        case 5:
          _pos2 = new Vector3(29.60f, 20.64f, 0.0f);
          break;
        case 6:
          _pos2 = new Vector3(32.16f, 20.64f, 0.0f);
          break;
        default:
          _pos2 = new Vector3(21.92f, 20.64f, 0.0f);
          break;
      }
      TPlayer.Instance.transform.position = _pos2;

      TCircle_Mask.Instance.FaderOut(TPlayer.Instance.Position+new Vector3(0,1.28f,0), 1f);
      TMapName.Instance.Show(Map_Data.Name);
      PlayBgm(0.5f);
    }


    // Runs on every path, whether the player won, lost or refused.
    _ins.Hiden(true);
    TPlayer.Instance.Actor_Info.Hiden();
  }


  /// <summary>
  /// Fixed dialogue of eight rows between actor 10 and the player. It then marks flag 52 done and
  /// sets flag 53 to -1.
  /// </summary>
  private IEnumerator OnCoroutine_Disp_Event52()
  {
    int _eventno = 52;

    TText_Plane _ins = TText_Plane.Instance;

    int[ , ] _ary = new int[ , ]
    {
      {10,1   },
      {10,2   },
      {10,3   },
      {10,4   },
      {10,5   },
      {0,6   },
      {10,7   },
      {0,8   }
    };

    TActor _actor = null;

    int _cc = _ary.GetLength(0);
    for (int j=0;j<_cc;j++)
    {
      int _actor_id = _ary[j,0];
      int _message_no = _ary[j,1];

      // A speaker of 0 clears _actor, so the hide step below touches only the player portrait.
      if (_actor_id==0)
      {
        _actor = null;
        TPlayer.Instance.Actor_Info.Display_Talk_Info();
      }
      else
      {
        _actor = TActors.Instance.Get_Actor( _actor_id);
        if (_actor!=null)
          _actor.Actor_Info.Display_Talk_Info();
      }

      _ins.Display_Event_Text( _eventno, _message_no, TGameData.Instance.Player_Name);
      while (_ins.Wait_Text_Flag)
        yield return null;

      // The player portrait is hidden after every line, whichever speaker was shown.
      if (_actor!=null)
        _actor.Actor_Info.Hiden();
      TPlayer.Instance.Actor_Info.Hiden();
    }

    TGameData.Instance.Set_Events_Flag( 52, 1);
    TGameData.Instance.Set_Events_Flag( 53, -1);

    _ins.Hiden(true);
    TPlayer.Instance.Actor_Info.Hiden();
  }




  /// <summary>
  /// Same pattern as Event52 with a 13-row table. It sets flag 54 to 1 and flag 55 to -1.
  /// </summary>
  private IEnumerator OnCoroutine_Disp_Event54()
  {
    int _eventno = 54;

    TText_Plane _ins = TText_Plane.Instance;

    int[ , ] _ary = new int[ , ]
    {
      {0,   1},
      {10,2   },
      {10,3   },
      {10,4   },
      {10,5   },
      {10,6   },
      {0,7   },
      {10,8   },
      {0,9   },
      {10,10   },
      {0,11    },
      {10,12   },
      {0,13 }
    };

    TActor _actor = null;

    int _cc = _ary.GetLength(0);
    for (int j=0;j<_cc;j++)
    {
      int _actor_id = _ary[j,0];
      int _message_no = _ary[j,1];

      if (_actor_id==0)
      {
        _actor = null;
        TPlayer.Instance.Actor_Info.Display_Talk_Info();
      }
      else
      {
        _actor = TActors.Instance.Get_Actor( _actor_id);
        if (_actor!=null)
          _actor.Actor_Info.Display_Talk_Info();
      }

      _ins.Display_Event_Text( _eventno, _message_no, TGameData.Instance.Player_Name);
      while (_ins.Wait_Text_Flag)
        yield return null;

      if (_actor!=null)
        _actor.Actor_Info.Hiden();
      TPlayer.Instance.Actor_Info.Hiden();
    }

    TGameData.Instance.Set_Events_Flag( 54, 1);
    TGameData.Instance.Set_Events_Flag( 55, -1);

    _ins.Hiden(true);
    TPlayer.Instance.Actor_Info.Hiden();
  }





  /// <summary>
  /// Opens with two lines from actor 2, then a menu. Answer 1 ends the event after its reply.
  /// Otherwise the player is faded to a new spot and faces up to three battles in sequence; a loss
  /// skips the rest. The final script and Martial_Flag depend on whether all three battles were
  /// won.
  /// </summary>
  private IEnumerator OnCoroutine_Disp_Event53()
  {
    int _eventno = 53;

    TText_Plane _ins = TText_Plane.Instance;

    int[ , ] _ary = new int[ , ]
    {
      {2,1   },
      {2,2   }
    };

    TActor _actor = null;

    int _cc = _ary.GetLength(0);
    for (int j=0;j<_cc;j++)
    {
      int _actor_id = _ary[j,0];
      int _message_no = _ary[j,1];

      if (_actor_id==0)
      {
        _actor = null;
        TPlayer.Instance.Actor_Info.Display_Talk_Info();
      }
      else
      {
        _actor = TActors.Instance.Get_Actor( _actor_id);
        if (_actor!=null)
          _actor.Actor_Info.Display_Talk_Info();
      }

      _ins.Display_Event_Text( _eventno, _message_no, TGameData.Instance.Player_Name);
      while (_ins.Wait_Text_Flag)
        yield return null;


      if (_actor!=null)
        _actor.Actor_Info.Hiden();
      TPlayer.Instance.Actor_Info.Hiden();
    }






    _actor = TActors.Instance.Get_Actor( 2);
    _actor.Actor_Info.Display_Talk_Info();
    _ins.Display_Event_Text( _eventno, 3, TGameData.Instance.Player_Name);
    while (_ins.Check_Disp_Text_End)
      yield return null;


    THelper.PlaySound(Talk_Menu_AudioClip);
    _ins.Display_Talk_Menu(0, TText_Datas.Instance.Get_Menu_Text(54), TText_Datas.Instance.Get_Menu_Text(55));
    while (_ins.Wait_Talk_Menu)
      yield return null;

    if (_ins.Talk_Menu_Ans==0)
    {
      _ary = new int[ , ]
      {
        {0,4   },
        {2,6   },
        {2,7   }
      };
    }
    else
    {
      _ary = new int[ , ]
      {
        {0,5   },
        {2,8   },
        {2,9   }
      };
    }

    _cc = _ary.GetLength(0);
    for (int j=0;j<_cc;j++)
    {
      int _actor_id = _ary[j,0];
      int _message_no = _ary[j,1];

      if (_actor_id==0)
      {
        _actor = null;
        TPlayer.Instance.Actor_Info.Display_Talk_Info();
      }
      else
      {
        _actor = TActors.Instance.Get_Actor( _actor_id);
        if (_actor!=null)
          _actor.Actor_Info.Display_Talk_Info();
      }

      _ins.Display_Event_Text( _eventno, _message_no, TGameData.Instance.Player_Name);
      while (_ins.Wait_Text_Flag)
        yield return null;

      if (_actor!=null)
        _actor.Actor_Info.Hiden();
      TPlayer.Instance.Actor_Info.Hiden();
    }










    // Talk_Menu_Ans still holds the earlier answer because no menu is shown in between. Answer 1
    // returns here, before any flag is set.
    if (_ins.Talk_Menu_Ans == 1)
    {
      _ins.Hiden(true);
      TPlayer.Instance.Actor_Info.Hiden();
      yield break;
    }





    _ins.Hiden_Text();
    TCircle_Mask.Instance.FaderIn(TPlayer.Instance.Position+new Vector3(0,1.28f,0), 1f);
    yield return new WaitForSeconds(2.0f);


    // Fixed position and facing. Init receives true only when MapNo is 0.
    TPlayer.Instance.Position = new Vector3(19.68f, 28.00f, 0.0f);
    TPlayer.Instance.RpgDir = 0;

    PlayBgm(0.5f);
    TPlayer.Instance.Init( (int)TGameData.Instance.MapNo==0);

    TCircle_Mask.Instance.FaderOut(TPlayer.Instance.Position+new Vector3(0,1.28f,0), 1f);

    yield return new WaitForSeconds(1.0f);



    // Message 43 plays the noise sound before it is displayed.
    _ary = new int[ , ]
    {
      {7,43},
      {7,10},
      {7,11},
      {7,37  },
      {0,38   },
      {10,39},
      {8,40},
      {9,41},
      {7,42},
      {7,12}
    };


    _cc = _ary.GetLength(0);
    for (int j=0;j<_cc;j++)
    {
      int _actor_id = _ary[j,0];
      int _message_no = _ary[j,1];

      if (_message_no==43)
      {
        THelper.PlaySound(Noice_Voice_AudioClip);
      }

      if (_actor_id==0)
      { _actor = null;
        TPlayer.Instance.Actor_Info.Display_Talk_Info();
      }
      else
      {
        _actor = TActors.Instance.Get_Actor( _actor_id);
        if (_actor!=null) 
          _actor.Actor_Info.Display_Talk_Info();
      }

      _ins.Display_Event_Text( _eventno, _message_no, TGameData.Instance.Player_Name);
      while (_ins.Wait_Text_Flag)
        yield return null;

      if (_actor!=null)
        _actor.Actor_Info.Hiden();
      TPlayer.Instance.Actor_Info.Hiden();
    }



    _ins.Hiden_Text();
    THelper.PlaySound(CombatStart_AudioClip);
    TCameraFilter.Instance.Show_Blur_Radial_Fast_In();
    yield return new WaitForSeconds(0.5f);


    TAdmin_Enemy _admin_enemy = TGameData.Instance.Get_Admin_Enemys( 35);
    TFights_Manger.Instance.Show( 0, _admin_enemy.Bgm_No, _admin_enemy.Enemy_No_0, _admin_enemy.Enemy_No_1, _admin_enemy.Enemy_No_2, true, false, 0);

    TCameraFilter.Instance.Show_Blur_Radial_Fast_Out();


    while (Wait_Combat_End())              yield return null;






    // _win stays 0 while every battle is won. After a loss it takes the enemy group number of that
    // battle (35, 55 or 54), which skips the later battles and selects the loss script.
    int _win=0;
    if (TFights_Manger.Instance.Win_Status <= 0)
       _win = 35;


    if (_win==0)
    {

      _ary = new int[ , ]
      {
        {2,13},
        {2,14}
      };


      _cc = _ary.GetLength(0);
      for (int j=0;j<_cc;j++)
      {
        int _actor_id = _ary[j,0];
        int _message_no = _ary[j,1];

        if (_actor_id==0)
        { _actor = null;
          TPlayer.Instance.Actor_Info.Display_Talk_Info();
        }
        else
        {
          _actor = TActors.Instance.Get_Actor( _actor_id);
          if (_actor!=null) 
            _actor.Actor_Info.Display_Talk_Info();
        }

        _ins.Display_Event_Text( _eventno, _message_no, TGameData.Instance.Player_Name);
        while (_ins.Wait_Text_Flag)
          yield return null;

        if (_actor!=null)
          _actor.Actor_Info.Hiden();
        TPlayer.Instance.Actor_Info.Hiden();
      }



      _ins.Hiden_Text();
      THelper.PlaySound(CombatStart_AudioClip);
      TCameraFilter.Instance.Show_Blur_Radial_Fast_In();
      yield return new WaitForSeconds(0.5f);


      _admin_enemy = TGameData.Instance.Get_Admin_Enemys( 55);
      // Second battle: group 55, with 1 as Show's first argument. The first battle used group 35
      // with 0.
      TFights_Manger.Instance.Show( 1, _admin_enemy.Bgm_No, _admin_enemy.Enemy_No_0, _admin_enemy.Enemy_No_1, _admin_enemy.Enemy_No_2, true, false, 0);

      TCameraFilter.Instance.Show_Blur_Radial_Fast_Out();


      while (Wait_Combat_End())              yield return null;




      if (TFights_Manger.Instance.Win_Status <= 0)
        _win = 55;
    }


    if (_win==0)
    {

      _ary = new int[ , ]
      {
        {7,15},
        {7,16}
      };


      _cc = _ary.GetLength(0);
      for (int j=0;j<_cc;j++)
      {
        int _actor_id = _ary[j,0];
        int _message_no = _ary[j,1];

        if (_actor_id==0)
        { _actor = null;
          TPlayer.Instance.Actor_Info.Display_Talk_Info();
        }
        else
        {
          _actor = TActors.Instance.Get_Actor( _actor_id);
          if (_actor!=null) 
            _actor.Actor_Info.Display_Talk_Info();
        }

        _ins.Display_Event_Text( _eventno, _message_no, TGameData.Instance.Player_Name);
        while (_ins.Wait_Text_Flag)
          yield return null;

        if (_actor!=null)
          _actor.Actor_Info.Hiden();
        TPlayer.Instance.Actor_Info.Hiden();
      }


      _ins.Hiden_Text();
      THelper.PlaySound(CombatStart_AudioClip);
      TCameraFilter.Instance.Show_Blur_Radial_Fast_In();
      yield return new WaitForSeconds(0.5f);


      _admin_enemy = TGameData.Instance.Get_Admin_Enemys( 54);
      // Third battle: group 54, with 2 as the first argument.
      TFights_Manger.Instance.Show( 2, _admin_enemy.Bgm_No, _admin_enemy.Enemy_No_0, _admin_enemy.Enemy_No_1, _admin_enemy.Enemy_No_2, true, false, 0);

      TCameraFilter.Instance.Show_Blur_Radial_Fast_Out();


      while (Wait_Combat_End())              yield return null;




      if (TFights_Manger.Instance.Win_Status <= 0)
        _win = 54;

    }


    // Rows with negative ids are commands, not speakers. -1 starts the snow filter, -2 turns the
    // player to RpgDir 4, -3 plays the winner music, and -99 shows picture message_no or hides the
    // picture when message_no is 0. Martial_Flag is true only when all three battles were won.
    if (_win==0)
    {
    _ary = new int[ , ]
      {
        {7,17},
        {-3,0},
        {-99,35},
        {7,18},
        {-99,0},
        {-1,0},
        {3,19},
        {3,20},
        {6,21},
        {7,22},
        {5,23},
        {4,24},
        {0,25},
        {-2,0},
        {0,26},
        {0,27}
      };


      TGameData.Instance.Martial_Flag = true;

    }
    else
    {
      TGameData.Instance.Martial_Flag = false;
      _ary = new int[ , ]
      {
        {0,28},
        {3,29},
        {0,30},
        {0,31},
        {10,32},
        {7,33},
        {7,34},
        {-2,0},
        {0,35},
        {0,36}
      };
    }


    _cc = _ary.GetLength(0);
    for (int j=0;j<_cc;j++)
    {
      int _actor_id = _ary[j,0];
      int _message_no = _ary[j,1];


      // Command rows use continue, so no text is shown and no portrait is touched.
      if (_actor_id==-1)
      {
        TCameraFilter.Instance.Show_Atmosphere_Snow_8bits(1);
        continue;
      }
      else
      if (_actor_id==-2)
      {
        TPlayer.Instance.RpgDir = 4;
        continue;
      }
      else
      if (_actor_id==-3)
      {
        THelper.PlayMusic("bgm/winner", 0.5f, 0.5f, false);
        continue;
      }

      if (_actor_id==0)
      { _actor = null;
        TPlayer.Instance.Actor_Info.Display_Talk_Info();
      }
      else
      {

        // Only rows with a nonzero speaker reach this. In the loss table that is message 32, which
        // is reassigned to the actor tied to the lost battle: 35 gives 10, 55 gives 9, 54 gives 8.
        // Messages 30 and 31 keep the player portrait.
        if (_message_no==30 || _message_no==31 || _message_no==32)
        {
          if (_win==35)
            _actor_id = 10;
          if (_win==55)
            _actor_id = 9;
          if (_win==54)
            _actor_id = 8;
        }


        _actor = TActors.Instance.Get_Actor( _actor_id);
        if (_actor!=null) 
          _actor.Actor_Info.Display_Talk_Info();
      }


      // Messages 25 and 34 play the noise voice.
      if (_message_no==25 || _message_no==34 )
      {
        THelper.PlaySound(Noice_Voice_AudioClip);
      }



      if (_actor_id==-99)
      {
        if (_message_no==0)
        {
          _ins.Hiden_Picture();
        }
        else
        {
          // The picture stays up until Wait_Text_Flag clears. Hiding a picture (message 0) does
          // not wait.
          _ins.Display_Picture(_message_no);
          while (_ins.Wait_Text_Flag)
            yield return null;
        }
      }
      else
      {
        // Messages 30 to 32 take the lost battle's enemy name as their argument; for example,
        // losing the second battle gives the name for 55.
        if (_message_no==30 || _message_no==31 || _message_no==32)
        {
          _ins.Display_Event_Text( _eventno, _message_no, TText_Datas.Instance.Get_Enemy_Name(_win));
        }
        else
        {
          _ins.Display_Event_Text( _eventno, _message_no, TGameData.Instance.Player_Name);
        }

        while (_ins.Wait_Text_Flag)
          yield return null;

        if (_actor!=null)
          _actor.Actor_Info.Hiden();
        TPlayer.Instance.Actor_Info.Hiden();
      }
    }

    // Reached after both the victory script and the loss script.
    TGameData.Instance.Set_Events_Flag( 53, 1);
    TGameData.Instance.Set_Events_Flag( 54, -1);
    OnRpg_MoveTo(0, 38,2);


    _ins.Hiden(true);
    TPlayer.Instance.Actor_Info.Hiden();
  }



  /// <summary>
  /// Shared talk routine. Talk_On is called on actor _actorNo first and Talk_Off at the end. Each
  /// row uses Display_Actor_Text keyed by _actorNo instead of an event number, so the speaker
  /// column only chooses which portrait is shown.
  /// </summary>
  private IEnumerator OnCoroutine_Disp_Actor_Talk( int _actorNo, int[ , ] _ary)
  {
    TText_Plane _ins = TText_Plane.Instance;
    TActor _actor = TActors.Instance.Get_Actor( _actorNo);
    if (_actor!=null)
      _actor.Talk_On();


    int _cc = _ary.GetLength(0);
    for (int j=0;j<_cc;j++)
    {
      int _actor_id = _ary[j,0];
      int _message_no = _ary[j,1];

      if (_actor_id==0)
      { _actor = null;
        TPlayer.Instance.Actor_Info.Display_Talk_Info();
      }
      else
      {
        _actor = TActors.Instance.Get_Actor( _actor_id);
        if (_actor!=null) 
          _actor.Actor_Info.Display_Talk_Info();
      }

      _ins.Display_Actor_Text( _actorNo, _message_no, TGameData.Instance.Player_Name);
      while (_ins.Wait_Text_Flag)
        yield return null;

      if (_actor!=null)
        _actor.Actor_Info.Hiden();
      TPlayer.Instance.Actor_Info.Hiden();
    }


    _ins.Hiden(true);
    TPlayer.Instance.Actor_Info.Hiden();



    // The loop overwrote _actor, so the talking actor is looked up again for Talk_Off.
    _actor = TActors.Instance.Get_Actor( _actorNo);
    if (_actor!=null)
      _actor.Talk_Off();
  }



  /// <summary>
  /// Scripted scene in which the table also holds commands. -1 walks actor 1 right by 1.28, -2 runs
  /// a battle, and -3 places six actors and walks them toward each other. Once the table is
  /// finished, the player jumps to map 0 and drops onto a fixed point.
  /// </summary>
  private IEnumerator OnCoroutine_Disp_Event57()
  {

    FMapArea.Hiden();

    int _eventno = 57;

    TText_Plane _ins = TText_Plane.Instance;

    int[ , ] _ary = new int[ , ]
    {
      {1,1  },
      {0,2},
      {-1, 0},
      {1,3},
      {1,4},
      {-2,0},
      {0,5},
      {1,6},
      {1,7},
      {-3,0},
      {0,8}
    };


    TActor _actor=null;
    int _cc = _ary.GetLength(0);
    for (int j=0;j<_cc;j++)
    {
      int _actor_id = _ary[j,0];
      int _message_no = _ary[j,1];

      if (_actor_id==-1)
      {
        _ins.Hiden_Text();

        _actor = TActors.Instance.Get_Actor( 1);
        _actor.MoveTo(new Vector3 (1.28f, 0f, 0f));
        while (_actor.Wait_MoveTo_End)        yield return null;
        continue;
      }
      else
      if (_actor_id==-2)
      {

        _ins.Hiden_Text();
        THelper.PlaySound(CombatStart_AudioClip);
        TCameraFilter.Instance.Show_Blur_Radial_Fast_In();
        yield return new WaitForSeconds(0.5f);


        TAdmin_Enemy _admin_enemy = TGameData.Instance.Get_Admin_Enemys( 53);
        TFights_Manger.Instance.Show( 20, _admin_enemy.Bgm_No, _admin_enemy.Enemy_No_0, _admin_enemy.Enemy_No_1, _admin_enemy.Enemy_No_2, true, true, 0);

        TCameraFilter.Instance.Show_Blur_Radial_Fast_Out();


        while (Wait_Combat_End())              yield return null;




        // Only a Win_Status of exactly -2 lets the scene continue. Any other result, for example
        // 1, ends the coroutine with no flag change and the text plane left as it is.
        if (TFights_Manger.Instance.Win_Status != -2)
          yield break;

        continue;
      }
      else
      if (_actor_id==-3)
      {
        // Actors 2 to 4 start at x 18.00 and move 0.64 right. Actors 5 to 7 start at 20.56 and
        // move 0.64 left. The rows sit at y 20.32, 20.08 and 19.84, so each pair ends at 18.64 and
        // 19.92, 1.28 apart. Only actor 7's move is awaited.
        _actor = TActors.Instance.Get_Actor( 2);
        _actor.transform.position = new Vector3 (18.00f, 20.32f, 0f);
        _actor.Init();
        _actor.MoveTo(new Vector3 (0.64f, 0f, 0f));

        _actor = TActors.Instance.Get_Actor( 3);
        _actor.transform.position = new Vector3 (18.00f, 20.08f, 0f);
        _actor.Init();
        _actor.MoveTo(new Vector3 (0.64f, 0f, 0f));

        _actor = TActors.Instance.Get_Actor( 4);
        _actor.transform.position = new Vector3 (18.00f, 19.84f, 0f);
        _actor.Init();
        _actor.MoveTo(new Vector3 (0.64f, 0f, 0f));



        _actor = TActors.Instance.Get_Actor( 5);
        _actor.transform.position = new Vector3 (20.56f, 20.32f, 0f);
        _actor.Init();
        _actor.MoveTo(new Vector3 (-0.64f, 0f, 0f));
        
        _actor = TActors.Instance.Get_Actor( 6);
        _actor.transform.position = new Vector3 (20.56f, 20.08f, 0f);
        _actor.Init();
        _actor.MoveTo(new Vector3 (-0.64f, 0f, 0f));

        _actor = TActors.Instance.Get_Actor( 7);
        _actor.transform.position = new Vector3 (20.56f, 19.84f, 0f);
        _actor.Init();
        _actor.MoveTo(new Vector3 (-0.64f, 0f, 0f));

        while (_actor.Wait_MoveTo_End)        yield return null;

        continue;
      }

      if (_actor_id == 0)
      {
        _actor = null;
        TPlayer.Instance.Actor_Info.Display_Talk_Info();
      }
      else
      {
        _actor = TActors.Instance.Get_Actor( _actor_id);
        if (_actor!=null)
        _actor.Actor_Info.Display_Talk_Info();
      }

      _ins.Display_Event_Text( _eventno, _message_no, TGameData.Instance.Player_Name);
      while (_ins.Wait_Text_Flag)
        yield return null;

      if (_actor!=null)
        _actor.Actor_Info.Hiden();
      TPlayer.Instance.Actor_Info.Hiden();
    }



    _ins.Hiden_Text();
    Disp_Map_FX( 13, TPlayer.Instance.transform);
    yield return new WaitForSeconds(0.5f);
    THelper.PlaySound(Jump_AudioClip);
    TCameraFilter.Instance.Show_Blur_Radial_Fast_In();
    yield return new WaitForSeconds(1.0f);



    // MapNo is set before Builder_Map, so the map rebuilds as map 0 and Init receives true.
    TGameData.Instance.MapNo = 0;
    Builder_Map();
    Vector3 _vec1 = new Vector3 (14.56f, 23.20f, 0f);
    // The player starts 1.28 above the landing point.
    Vector3 _vec0 = _vec1 + new Vector3 (0f, 1.28f, 0f);
    TPlayer.Instance.Position = _vec0;
    PlayBgm(0.5f);
    TPlayer.Instance.Init( (int)TGameData.Instance.MapNo==0);
    TPlayer.Instance.RpgDir = 6;
    TCameraFilter.Instance.Show_Blur_Radial_Fast_Out();

    // Slides the player down over 0.5 s of fixed steps. _t1 counts down and is clamped at 0, and
    // 1-_t1/_t0 rises from 0 to 1 through easeOutSine. After 0.25 s the raw fraction is 0.5. The
    // loop breaks on the step where _t1 reaches 0, so the last Lerp lands exactly on _vec1.
    float _t0 = 0.5f;
    float _t1 =_t0;
    while (true)
    {
      yield return new WaitForFixedUpdate();
      _t1-=Time.fixedDeltaTime;
      if (_t1<0)
        _t1=0;
      float _t = Mathfx.easeOutSine (0f, 1f, 1f-_t1/_t0);
      TPlayer.Instance.Position = Vector3.Lerp(_vec0, _vec1, _t);
      if (_t1==0.0f)
        break;
    }
    // Landing sound and a one-second earthquake effect, then the map name after 1 s.
    THelper.PlaySound(Jump1_AudioClip);
    TCameraFilter.Instance.Show_FX_EarthQuake(1f);

    yield return new WaitForSeconds(1.0f);
    TMapName.Instance.Show(Map_Data.Name);


    TGameData.Instance.Set_Events_Flag( 57, 1);
    TGameData.Instance.Set_Events_Flag( 58, -1);

    _ins.Hiden(true);
    TPlayer.Instance.Actor_Info.Hiden();
  }






}
