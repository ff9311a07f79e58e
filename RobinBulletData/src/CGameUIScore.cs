/*
 * Shows a score as a row of digit sprites, clamped to 999999999. SetScore writes all nine digits
 * with the num_b_ sprites. SetScore2 uses the num_lv_ sprites, hides leading zeros, and shows
 * elements 9 and 10 according to the digit count. In both, element 0 holds the least significant
 * digit.
 */
using System;
using UnityEngine;

public class CGameUIScore : MonoBehaviour {

	public tk2dSprite[] m_SocreSprite;
	public int m_nScore;

	void Start () {

	}

	public void SetEnable(bool bEnable) {
		gameObject.SetActive(bEnable);
	}

	public void SetScore(int nScore) {
		m_nScore = nScore;
		if(m_nScore > 999999999) {
			m_nScore = 999999999;
		}
		int nNum;
		int nCount = 1;

		for(int i = 0; i < 9; i++) {
			// nCount is the place value. For example, with 1234 at i = 2, nCount is 100, and 1234
			// / 100 = 12 gives 12 % 10 = 2.
			nNum = ((m_nScore / nCount) % 10);

			m_SocreSprite[i].SetSprite(String.Format("num_b_{0}", nNum));
			nCount *= 10;
		}
	}

	public void SetScore2(int nScore) {
		m_nScore = nScore;
		if(m_nScore > 999999999) {
			m_nScore = 999999999;
		}
		int nNum;
		int nCount = 100000000;

		bool bFirstScore = false;
		int nTotalCount = 0;
		for(int i = 8; i >= 0; i--) {
			nNum = ((m_nScore / nCount) % 10);

			// Zeros stay hidden until the first nonzero digit from the top, so a score of 0 hides
			// all nine digits.
			if(bFirstScore == false && nNum == 0) {
				m_SocreSprite[i].gameObject.SetActive(false);
			}
			else {
				bFirstScore = true;
				m_SocreSprite[i].gameObject.SetActive(true);
				nTotalCount++;
			}

			m_SocreSprite[i].SetSprite(String.Format("num_lv_{0}", nNum));
			nCount /= 10;
		}

		// Element 9 shows at four or more visible digits and element 10 at seven or more. For
		// example, 1234567 shows both and 1234 shows only element 9.
		if(nTotalCount >= 7) {
			m_SocreSprite[9].gameObject.SetActive(true);
			m_SocreSprite[10].gameObject.SetActive(true);
		}
		else if(nTotalCount >= 4) {
			m_SocreSprite[9].gameObject.SetActive(true);
			m_SocreSprite[10].gameObject.SetActive(false);
		}
		else if(nTotalCount < 4) {
			m_SocreSprite[9].gameObject.SetActive(false);
			m_SocreSprite[10].gameObject.SetActive(false);
		}

	}

	public int GetScore() {
		return m_nScore;
	}
}
