/*
 * Plays game audio through a background source, one dedicated looping effect source and a pool of
 * one-shot effect sources, all taken from MainMono. SetCom must come before Init, because Init
 * copies the sources out of Com and sizes the slot bookkeeping to the pool. Background and effect
 * requests are dropped when their PlayerPrefs switch holds the string "false". Clips are loaded
 * from Resources by mapping an integer index to a path, and an unmapped index yields a null clip.
 * Stop calls find a playing sound again by the index it was started with.
 */
using System.Collections.Generic;
using UnityEngine;
namespace ixreVel
{
    public class AudioHandle
    {
        private MainMono Com;
        public void PlayBGIndex(int index){__PlayBGIndex(index);}
        public void PlayIndex(int index,bool loop){__PlayIndex(index,loop);}
        public void StopIndex(int index){__StopIndex(index);}
        public void SetCom(MainMono com){Com = com;}
        public void Init(){__Init();}
        public void RemoveAtAll(){__RemoveAtAll();}
        public void SwitchBgAudio(bool bo){__SwitchBgAudio(bo);}
        public void SwitchAudio(bool bo){__SwitchAudio(bo);}
        public AudioClip GetAudio(int index){return __GetAudio(index);}
        public void StopAtAll(){__StopAtAll();}

        /// <summary>
        /// Pool of one-shot sources. Each entry carries one clip at a time and is reused once it
        /// stops playing.
        /// </summary>
        private List<AudioSource> m_listAudioNew;
        private AudioSource audioBg;
        private AudioSource audioFrLoop;
        /// <summary>
        /// Index of the background clip last started. It is -1 after Init or after the background
        /// is switched off, so the next request always reloads.
        /// </summary>
        private int CurBgIndex;
        /// <summary>
        /// Index playing on the looping source, or -1 when the loop was stopped through this class.
        /// </summary>
        private int CurIndexLoop = -1;
        /// <summary>
        /// Runs parallel to m_listAudioNew: slot i holds the index last started on source i, or -1
        /// when cleared. A slot is not cleared when its clip ends by itself.
        /// </summary>
        private List<int> m_listCurIndex;
        private void __Init()
        {
            m_listAudioNew = Com.m_listAudio;
            audioBg = Com.m_auBG;
            audioFrLoop = Com.m_auFrontLoop;
            // Must run after m_listAudioNew is assigned, because the slot list takes its length
            // from the pool.
            __ResetIndex();
            CurBgIndex = -1;
        }
        private void __ResetIndex()
        {
            // A null pool gives an empty slot list, so StopIndex then finds nothing to stop.
            m_listCurIndex = new List<int>();
            if(m_listAudioNew != null)
            {
                for (int i = 0; i < m_listAudioNew.Count; i++)
                {
                    m_listCurIndex.Add(-1);
                }
            }
        }
        private void __StopAtAll()
        {
            if(m_listAudioNew != null && m_listAudioNew.Count > 0)
            {
                for (int i = 0; i < m_listAudioNew.Count; i++)
                {
                    m_listAudioNew[i].Stop();
                }
                // Rebuilds the slots as all -1 so that StopIndex no longer matches the stopped
                // clips.
                __ResetIndex();
            }
        }
        private void __PlayBGIndex(int index)
        {
            // This check comes before the switch check, so repeating the current index does
            // nothing. Because CurBgIndex is not updated while the switch is "false", asking for
            // the same index again after the switch is turned on will play it.
            if (CurBgIndex == index) return;
            if (PlayerPrefs.GetString("BGSoundSwitch") == "false")
            {
                return;
            }
            CurBgIndex = index;
            audioBg.Stop();
            // The background always loops, and the clip is reloaded from Resources on each change.
            audioBg.loop = true;
            audioBg.clip = __GetBGAudio(index);
            audioBg.Play();
        }
        private void __PlayIndex(int index,bool loop = false)
        {
            // Only a looping request for the same index while the loop source is still audible is
            // ignored. A one-shot request with the same index always plays again.
            if (CurIndexLoop == index && loop && audioFrLoop.isPlaying) return;
            if (PlayerPrefs.GetString("FMouseSwitch") == "false")
            {
                return;
            }
            // Looping effects share one source, so starting a new loop replaces whatever loop was
            // playing.
            if (loop)
            {
                CurIndexLoop = index;
                audioFrLoop.Stop();
                audioFrLoop.loop = loop;
                audioFrLoop.clip = __GetAudio(index);
                audioFrLoop.Play();
                return;
            }
            // Takes the first idle, non-null source, and drops the sound if every source is busy.
            // Example: with three sources where 0 and 1 are playing, the clip goes to source 2 and
            // slot 2 records the index.
            for (int i = 0; i < m_listAudioNew.Count; i++)
            {
                if(m_listAudioNew[i] != null)
                {
                    if (!m_listAudioNew[i].isPlaying)
                    {
                        m_listCurIndex[i] = index;
                        m_listAudioNew[i].Stop();
                        m_listAudioNew[i].loop = loop;
                        m_listAudioNew[i].clip = __GetAudio(index);
                        m_listAudioNew[i].Play();
                        break;
                    }
                }
               
            }
        }
        private void __StopIndex(int index)
        {
            // The looping source is checked first. When it matches, one-shot sources holding the
            // same index keep playing.
            if(CurIndexLoop == index)
            {
                audioFrLoop.Stop();
                CurIndexLoop = -1;
                return;
            }
            // Stops only the first slot that records this index, even if several sources started
            // it.
            for (int i = 0; i < m_listCurIndex.Count; i++)
            {
                if (m_listCurIndex[i] == index)
                {
                    m_listAudioNew[i].Stop();
                    m_listCurIndex[i] = -1;
                    break;
                }
            }
        }
        private void __RemoveAtAll()
        {
            // Stops effects only and leaves the background audio as it is.
            __SwitchAudio(false);         
        }
        private void __SwitchBgAudio(bool bo)
        {
            if (bo)
            {
                // Restarts the clip already on the background source without checking the
                // PlayerPrefs switch.
                audioBg.Play();
            }
            else
            {
                audioBg.Stop();
                CurBgIndex = -1;
            }
        }
        private void __SwitchAudio(bool bo)
        {
            if (bo)
            {
                // Calls Play on every source with whatever clip each still holds, without updating
                // the slot records or CurIndexLoop.
                if(m_listAudioNew != null && m_listAudioNew.Count>0)
                {
                    for (int i = 0; i < m_listAudioNew.Count; i++)
                    {
                        m_listAudioNew[i].Play();
                    }
                }
                audioFrLoop.Play();
            }
            else
            {
                if (m_listAudioNew != null && m_listAudioNew.Count>0)
                {
                    for (int i = 0; i < m_listAudioNew.Count; i++)
                    {
                        m_listAudioNew[i].Stop();
                        m_listCurIndex[i] = -1;
                    }
                }
                audioFrLoop.Stop();
                CurIndexLoop = -1;
            }
        }
        /// <summary>
        /// Maps 0 and 1 to background clips. Any other index leaves the path empty and returns
        /// null, which leaves audioBg with no clip.
        /// </summary>
        private AudioClip __GetBGAudio(int index) 
        {
            string path = "";
            switch (index) { 
                case 0://默认
                    path = "Audio/mainBgm";
                    break;
                case 1://游戏中
                    path = "Audio/gameBgm";
                    break;

            }
            if (!string.IsNullOrEmpty(path))
            {
                // The as cast yields null if the asset is missing or is not an AudioClip.
                return Resources.Load(path) as AudioClip;
            }
            return null;
        }
        /// <summary>
        /// Same lookup for effects: indices 0 to 38 and 100 have paths, and any other index returns
        /// null, so the source plays nothing.
        /// </summary>
        private AudioClip __GetAudio(int index)
        {
            string path = "";
            switch (index)
            {
                case 0://默认点击音效
                    path = "Audio/touchButton";
                    break;
                case 1://双倍收益
                    path = "Audio/UI/doubleFire";
                    break;
                case 2://AI合成
                    path = "Audio/UI/aIHeCheng";
                    break;
                case 3://获得金币音效
                    path = "Audio/getCoin";
                    break;
                case 4://获得水果音效
                    path = "Audio/getNewFruit";
                    break;
                case 5://合成音效
                    path = "Audio/Fruit/heCheng";
                    break;
                case 6://点击金币
                    path = "Audio/dianCoin";
                    break;
                case 7://游戏失败
                    path = "Audio/gameFail";
                    break;
                case 8://游戏胜利
                    path = "Audio/gamePass";
                    break;
                case 9://升级氮气
                    path = "Audio/strengUp";
                    break;
                case 10://水果3_1爆炸
                    path = "Audio/Fruit/cherryBoom";
                    break;
                case 11://水果3-1 升星
                    path = "Audio/Fruit/cherryUp";
                    break;


                case 12://小怪死亡1
                    path = "Audio/Enemy/menZombieDie1";
                    break;
                case 13://小怪死亡2
                    path = "Audio/Enemy/menZombieDie2";
                    break;
                case 14://小怪死亡3
                    path = "Audio/Enemy/menZombieDie3";
                    break;
                case 15://小怪死亡4
                    path = "Audio/Enemy/menZombieDie4";
                    break;
                case 16://小怪死亡5
                    path = "Audio/Enemy/womenZombieDie1";
                    break;
                case 17://小怪死亡6
                    path = "Audio/Enemy/womenZombieDie2";
                    break;
                case 18://怪物死亡7
                    path = "Audio/Enemy/EliteDie1";
                    break;
                case 19://怪物死亡8
                    path = "Audio/Enemy/EliteDie2";
                    break;
                case 20://boss 死亡1
                    path = "Audio/Enemy/BossDie1";
                    break;
                case 21://boss 死亡2
                    path = "Audio/Enemy/BossDie2";
                    break;
                case 22://boss 死亡3
                    path = "Audio/Enemy/BossDie3";
                    break;

                case 100://boss来了
                    path = "Audio/Enemy/BossCome";
                    break;
                case 23://电炮开炮1
                    path = "Audio/Fruit/dianFire1";
                    break;
                case 24://电炮开炮2
                    path = "Audio/Fruit/dianFire2";
                    break;
                case 25://电炮开炮3
                    path = "Audio/Fruit/dianFire3";
                    break;
                case 26://电炮开炮4
                    path = "Audio/Fruit/dianFire4";
                    break;
                case 27://火炮开炮1
                    path = "Audio/Fruit/paoFire1";
                    break;
                case 28://火炮开炮2
                    path = "Audio/Fruit/paoFire2";
                    break;
                case 29://火炮开炮3
                    path = "Audio/Fruit/paoFire3";
                    break;
                case 30://火炮开炮4
                    path = "Audio/Fruit/paoFire4";
                    break;
                case 31://光炮开炮1
                    path = "Audio/Fruit/lightFire1";
                    break;
                case 32://光炮开炮2
                    path = "Audio/Fruit/lightFire2";
                    break;
                case 33://光炮开炮3
                    path = "Audio/Fruit/lightFire3";
                    break;
                case 34://光炮开炮4
                    path = "Audio/Fruit/lightFire4";
                    break;
                case 35://炮弹爆炸1
                    path = "Audio/Fruit/paoBoom1";
                    break;
                case 36://炮弹爆炸2
                    path = "Audio/Fruit/paoBoom2";
                    break;
                case 37://炮弹爆炸3
                    path = "Audio/Fruit/paoBoom3";
                    break;
                case 38://炮弹爆炸4
                    path = "Audio/Fruit/paoBoom4";
                    break;
            }
            if (!string.IsNullOrEmpty(path))
            {
                return Resources.Load(path) as AudioClip;
            }
            return null;
        }
    }
}
